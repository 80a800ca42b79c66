using System;
using System.Collections.Generic;

namespace TobiiPeltemex.SharedComponents.Application
{
    public class ArgumentInputReceivedEventArgs : EventArgs
    {
        public ArgumentInputReceivedEventArgs(IEnumerable<string> arguments)
        {
            Arguments = arguments;
        }

        public IEnumerable<string> Arguments { get; private set; }
    }
}
