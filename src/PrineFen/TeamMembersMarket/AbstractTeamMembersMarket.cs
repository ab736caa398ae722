using System.Collections.Generic;
using IPMiniJSON;
using PrineFen.TeamMembers;
using IxvoZo.Serialize;

namespace PrineFen.TeamMembersMarket {
    /// <summary>
    /// Base class for the teammembers market.
    /// Each team will have one for drivers and another for engineers
    /// </summary>
    public abstract class AbstractTeamMembersMarket<AbstractTeamMember> : ISerializable, ITeamMembersMarket<AbstractTeamMember> {
        /// <summary>
        /// List of the available members for hiring
        /// </summary>
        protected List<AbstractTeamMember> _availableMembers;

        /// <summary>
        /// SerializedData specification
        /// </summary>
        /// <value>The serialized data.</value>
        public abstract string SerializedData { get; }

        /// <summary>
        /// Subclasses must fill _availableMembers themselves. Until they do, AvailableMembers
        /// returns null.
        /// </summary>
        protected AbstractTeamMembersMarket() { }

        #region accessors
        /// <summary>
        /// The list is returned directly, not copied, so changes made through it alter the market
        /// itself. DriversMarket adds and removes through this property.
        /// </summary>
        public List<AbstractTeamMember> AvailableMembers { get { return this._availableMembers; } }
        #endregion
    }
}
