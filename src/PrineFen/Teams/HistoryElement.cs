/*
 * Counts podiums, trophies, pole positions and fastest laps for one championship level. It starts
 * at zero for a given level, or is restored from a JSON string, and SerializedData writes the same
 * five values back out. The counters change only one step at a time through the Increase methods.
 * IsUnlocked grants access by comparing positions in a fixed tier order.
 */
using System;
using System.Collections.Generic;
using IPMiniJSON;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;

namespace PrineFen.Teams {
    public class HistoryElement : IxvoZo.Serialize.ISerializable, IHistoryElement {
        /// <summary>
        /// Data accessed internally.
        /// </summary>
        protected Dictionary<string, object> _data;
        private ChampionshipLevel _championshipLevel;
        private int _podiums;
        private int _trophies;
        private int _polePositions;
		private int _fastestLaps;
		/// <summary>
		/// Ranks the levels from lowest to highest. IsUnlocked compares list positions, so any
		/// level missing from this list gets position -1.
		/// </summary>
		private List<ChampionshipLevel> _tierOrder = new List<ChampionshipLevel> { 
			ChampionshipLevel.Kart,
			ChampionshipLevel.Tier1,
			ChampionshipLevel.Tier2,
			ChampionshipLevel.Tier3,
			ChampionshipLevel.Tier4,
			ChampionshipLevel.Tier5,
			ChampionshipLevel.MAX
		};

		public HistoryElement(ChampionshipLevel level) {
			_championshipLevel = level;
            _podiums = 0;
            _trophies = 0;
            _polePositions = 0;
			_fastestLaps = 0;
		}

        /// <summary>
        /// With null or empty input, every field keeps its default and _data stays null.
        /// </summary>
        public HistoryElement(string serializedData = null) {
			// do not deserialize if the serialized data is empty or null
			if (!string.IsNullOrEmpty(serializedData)) {
				_data = Json.Deserialize(serializedData) as Dictionary<string, object>;

				_championshipLevel = (ChampionshipLevel) Enum.Parse (typeof(ChampionshipLevel), _data["historyChampionshipLevel"] as string);
				// Each integer is unboxed as long before the int cast, because unboxing straight
				// to int would throw InvalidCastException.
				_fastestLaps = (int) (long) _data["historyFastestLaps"];
				_podiums = (int) (long) _data["historyPodiums"];
				_trophies = (int) (long) _data["historyTrophies"];
				_polePositions = (int) (long) _data["historyPolePositions"];
			}
        }

		#region accessors
        public ChampionshipLevel ChampionshipLevel { get { return _championshipLevel; }}

        public int Podiums { get { return _podiums; }}
		public void IncreasePodiums() {
			_podiums++;
		}

        public int Trophies { get { return _trophies; }}
		public void IncreaseTrophies() {
			_trophies++;
		}

        public int PolePositions { get { return _polePositions; }}
		public void IncreasePolePositions() {
			_polePositions++;
		}

		public int FastestLaps { get { return _fastestLaps; }}
		public void IncreaseFastestLaps() {
			_fastestLaps++;
		}

        /// <summary>
        /// Returns true if the specified team has clearance to this history championship element
        /// </summary>
        /// <returns>The unlocked.</returns>
        public bool IsUnlocked(ITeam team) {
			// Example: a team at Tier2 (position 2) checking a Tier1 element (position 1) gets 2
			// >= 1, so true. A Tier3 element (position 3) gives false.
			return _tierOrder.IndexOf(team.Tier) >= _tierOrder.IndexOf(_championshipLevel);
        }

        /// <summary>
        /// Gets the serialized data.
        /// </summary>
        /// <value>The serialized data.</value>
        public string SerializedData {
            get {
                var data = new Dictionary<string, object>();
                // The level is added as an enum value, but the constructor reads it back as a
                // string with Enum.Parse. A round trip therefore works only if the level is
                // written as its name.
                data.Add("historyChampionshipLevel", ChampionshipLevel);
                data.Add("historyPodiums", Podiums);
                data.Add("historyFastestLaps", FastestLaps);
                data.Add("historyPolePositions", PolePositions);
                data.Add("historyTrophies", Trophies);
                return Json.Serialize(data);
            }
        }
        #endregion
    }
}
