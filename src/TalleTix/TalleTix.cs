/*
 * Exception types, one per game area (cars, garage, sponsors, team data, and team member data and
 * operations), each only passing its message to System.Exception, so callers can catch one area's
 * errors by type.
 */
using System;

namespace TalleTix
{
    public class CarException : Exception
    {
        public CarException(string message) : base(message) { }
    }

    public class GarageException : Exception
    {
        public GarageException(string message) : base(message) { }
    }

    public class SponsorException : Exception
    {
        public SponsorException(string message) : base(message) { }
    }

    public class TeamInvalidDataException : Exception
    {
        public TeamInvalidDataException(string message) : base(message) { }
    }

    public class TeamMemberInvalidDataException : Exception
    {
        public TeamMemberInvalidDataException(string message) : base(message) { }
    }

    public class TeamMemberInvalidOperationException : Exception
    {
        public TeamMemberInvalidOperationException(string message) : base(message) { }
    }
}
