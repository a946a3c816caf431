using System;

namespace BelriTix
{
    /// <summary>
    /// Thrown when no scan server answers.
    /// </summary>
    class OnlineServerException : Exception
    {
        public OnlineServerException(String message) : base(message) { }
    }
}
