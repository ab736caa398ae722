/*
 * Driver market contract built on ITeamMembersMarket. It adds drivers singly or in batches and
 * removes one, returning an IDriver. Its events carry lists of added or removed drivers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembersMarket
{
	/**
	*  MODELLO CHE CONTIENE TUTTI I PILOTI DEL MERCATO
	*/
	public interface IDriversMarket : ISerializable, ITeamMembersMarket<IDriver>
	{
		event Action<IList<IDriver>> 
			OnDriversAdded,
			OnDriversRemoved;

		void AddDriver( IDriver d );

		void AddDrivers( IList<IDriver> drivers );

		IDriver RemoveDriver( IDriver d );
	}
}
