/*
 * Signals that InstallProcessesCollector could not order its installers so each comes after its
 * prerequisites. It provides the standard exception constructors, including the serialization one
 * needed for [Serializable].
 */
using System;
using System.Runtime.Serialization;

namespace Tobii.ISConfig.Common.Utilities
{
    [Serializable]
    public class PrerequisitesException : Exception
    {
        public PrerequisitesException()
            : base()
        { }

        public PrerequisitesException(string message)
            : base(message)
        { }

        public PrerequisitesException(string message, Exception inner)
            : base(message, inner)
        { }

        protected PrerequisitesException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
