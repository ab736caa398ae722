using System;
using System.Collections.Generic;
using IPMiniJSON;
using PrineFen.TeamMembers;

namespace PrineFen.TeamMembersMarket
{
    /// <summary>
    /// Concrete class for the drivers team market
    /// </summary>
    public class DriversMarket : AbstractTeamMembersMarket<IDriver>, IDriversMarket {
		public event Action<IList<IDriver>> OnDriversAdded;
		public event Action<IList<IDriver>> OnDriversRemoved;

        /// <summary>
        /// Initializes a new instance of the DriversMarket class
        /// using the serialized data.
        /// </summary>
        /// <param name="serializedData">Serialized data.</param>
        public DriversMarket(string serializedData) {
            // Expects an object with an "availableMembers" array whose entries are each a driver's
            // own serialized JSON string. A missing key throws. Entries are not checked for
            // duplicates here.
            var jsonData = Json.Deserialize(serializedData) as Dictionary<string, object>;
            var marketData = (List<object>) jsonData["availableMembers"];

            _availableMembers = new List<IDriver>();

            foreach (var m in marketData) {
                _availableMembers.Add(new Driver((string) m));
            }
        }

        #region API

		/// <summary>
		/// Adds a new driver.
		/// </summary>
		/// <param name="d">Driver passed.</param>
		public void AddDriver(IDriver d) {
			// The event fires only when the driver was not already in the market.
			if (_AddDriver(d)) {
				if (OnDriversAdded != null) {
					OnDriversAdded(new List<IDriver>() { d });
				}
			}
		}

		/// <summary>
		/// Adds drivers.
		/// </summary>
		/// <param name="drivers">Drivers.</param>
		public void AddDrivers(IList<IDriver> drivers) {
			var toAdd = new List<IDriver>();

			foreach (var d in drivers) {
				if (_AddDriver(d)) {
					toAdd.Add(d);
				}
			}

			// Fires even when every driver was already present, so listeners can receive an empty
			// list.
			if (OnDriversAdded != null) {
				OnDriversAdded(toAdd);
			}
		}

		/// <summary>
		/// Removes a driver.
		/// </summary>
		/// <returns>Driver removed.</returns>
		public IDriver RemoveDriver(IDriver d) {
			// Returns null, and raises no event, when the driver is not in the market.
			if (!AvailableMembers.Contains(d)) {
				return null;
			}

			AvailableMembers.Remove(d);
			if (OnDriversRemoved != null) {
				OnDriversRemoved(new List<IDriver>() { d });
			}
			return d;
		}

		/// <summary>
		/// Private method to add the driver, without emiting the event.
		/// </summary>
		/// <returns><c>true</c>, if it was added, <c>false</c> otherwise.</returns>
		/// <param name="d">The driver to add.</param>
		private bool _AddDriver(IDriver d) {
			// Keeps each driver at most once when added through the add methods. Membership uses
			// the driver's own equality.
			if (!AvailableMembers.Contains(d)) {
				AvailableMembers.Add(d);
				return true;
			}

			return false;
		}
		#endregion

		#region accessors
        /// <summary>
        /// SerializedData specification
        /// </summary>
        /// <value>The serialized data.</value>
        public override string SerializedData {
            get {
                var availableMembers = new Dictionary<string, object>();
                var list = new List<string>();
                foreach (var m in AvailableMembers) {
                    list.Add(m.SerializedData);
                }

                // Each driver is nested as a JSON string, not as an object. That is the form the
                // constructor reads back.
                availableMembers.Add("availableMembers", list.ToArray());
                return Json.Serialize(availableMembers);
            }
        }
        #endregion
    }
}
