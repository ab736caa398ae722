using IxvoZo.Serialize;

using PrineFen.TeamMembers;

namespace PrineFen.Teams
{
	/// <summary>
	/// Counters are read-only with single-step Increase methods; this contract has no way to set or
	/// reset them.
	/// </summary>
	public interface IHistoryElement : ISerializable
	{
		/**
		*  Il livello del campionato
		*/
		ChampionshipLevel ChampionshipLevel { get; }

		/**
		*  Numero di podi nel campionato
		*/
		int Podiums { get; }

		/**
		*  Incrementa il numero di podi
		*/
		void IncreasePodiums();

		/**
		*  Numero di trionfi nel campionato
		*/
		int Trophies { get; }

		/**
		*  Incrementa il numero di trionfi
		*/
		void IncreaseTrophies();

		/**
		*  Numero di pole positions nel campionato
		*/
		int PolePositions { get; }

		/**
		*  Incrementa il numero di pole positions
		*/
		void IncreasePolePositions();

		/**
		*  Numero di giri piú veloci nel campionato
		*/
		int FastestLaps { get; }

		/**
		*  Incrementa il numero di giri piú veloci
		*/
		void IncreaseFastestLaps();

		/// <summary>
		/// Unlock state is asked of a given team, not exposed as a property.
		/// </summary>
		bool IsUnlocked( ITeam team );
	}
}
