/*
 * Holds an application type and user credential strings as plain public fields, with no behavior.
 */
using System;

namespace DesktopDictation.RemoteContract
{
    public class RemoteAppData
    {
        public String ApplicationType;    
        public String UserId;
        public String Application;
        public String AuthName;
        public String AuthKey;
    }
}
