/*
 * Pairs a name with an integer pipe id; ToString returns only the name, so any text display shows
 * just the name.
 */
using System;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    internal class EndpointItem
    {
        public String Name;
        public Int32 PipeId;

        public EndpointItem(String name, Int32 pipeId)
        {
            Name = name;
            PipeId = pipeId;
        }

        public override String ToString()
        {
            return Name;
        }
    }
}
