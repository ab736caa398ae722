using System.Collections.Generic;
using UnityEngine;

using PrineFen.TeamMembers;
using PrineFen.Garage;
using PrineFen.TeamMembersMarket;
using PrineFen.Teams;

using IxvoZo.Serialize;

namespace PrineFen.Teams
{	
	/// <summary>
	/// Serializes through ISerializable and restores through IUnserializable.FromSerializedData.
	/// </summary>
	public interface ITeam : ISerializable, IUnserializable, IIdentifiable
	{
		string Name { get; set; }

		string Logo { get; set; }

		string LiveryColorCode { get; set; }

		/**
		*  Reputazione accumulata durante la carriera
		*  nelle gare
		*/
		int ReputationPoints { get; }

		void AddReputationPoints( int value );

		/**
		*  Liveello di reputazione misurato da 1 a 10
		*/
		int ReputationLevel { get; }

		/**
		*  Sottolivello di reputazione che indica i punto
		*  di reputazione mancanti al livello successivo su
		*  una scala da 0 a 5
		*/
		int ReputationSubLevel { get; }

		/**
		*  Campionato attualmente in corso
		*/
		string ChampionshipId { get; set; }
		
		ChampionshipLevel Tier { get; set; }

		ITeam Clone();

		int NumChampionships { get; }
		int NumRaces { get; }

		void IncreaseNumChamiponships();

		void IncreaseNumRaces();

		IDriver FirstDriver { get; set; }

		IDriver SecondDriver { get; set; }

		IDriver FirstTestDriver { get; set; }

		IDriver SecondTestDriver { get; set; }

		/// <summary>
		/// Driver lists have setters, so a caller can replace a whole list, not just its items.
		/// </summary>
		List<IDriver> ReserveDrivers { get; set; }

		List<IDriver> RetiredDrivers { get; set; }

		/// <summary>
		/// AgeableMembers is typed IAgeable and can hold any ageable member; AgeableDrivers narrows
		/// the type to IDriver.
		/// </summary>
		List<IAgeable> AgeableMembers { get; }

		List<IDriver> AgeableDrivers { get; }
		
		List<IDriver> ActiveDrivers { get; }
		
		IEngineer Engineer { get; set; }

		IGarage Garage { get; set; }

		int SoftCurrency { get; }

		/// <summary>
		/// Returns int, unlike AddReputationPoints; the SoftCurrency getter has no setter.
		/// </summary>
		int AddSoftCurrency( int value );

		int MonthlySpending { get; }

		int MonthlyGain { get; }

		List<IContractable> ContractableMembers { get; }

		List<IHistoryElement> History { get; }

		IHistoryElement GetHistoryElement( ChampionshipLevel tier );
	}
}
