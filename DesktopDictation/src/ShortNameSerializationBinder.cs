using System;
using System.Runtime.Serialization;
using DesktopDictation;

namespace DesktopDictation
{
    /// <summary>
    /// we have a Custom mechanism to serialize namespace into type with a "Xyzz" namespace to allow updates without name space collisions. 
    /// </summary>
    public class ShortNameSerializationBinder : SerializationBinder
    {
        // prepended with "Xyzz." we look for this and if found, we strip off the prepending "Xyzz.". The type gets deserialized with the namespace "DesktopDictation"
        public override Type BindToType(string assemblyName, string typeName)
        {
            const string startMark = "Xyzz.";
            const string arrayStartMark = "[Xyzz.";
            // A leading "Xyzz." becomes "DesktopDictation.", e.g. "Xyzz.Foo" binds as
            // "DesktopDictation.Foo".
            if (typeName.StartsWith(startMark))
            {
                typeName = "DesktopDictation." + typeName.Substring(startMark.Length);
            }
            // Only the first "[Xyzz." inside a generic or array name is rewritten; later
            // occurrences keep the prefix.
            int start = typeName.IndexOf(arrayStartMark);
            if (start != -1)
            {
                typeName = typeName.Substring(0, start) + "[DesktopDictation." + typeName.Substring(start + arrayStartMark.Length);
            }

            Type typeToDeserialize = null;

            // Match on the simple assembly name only, so a stream written by another version of
            // the assembly still binds to the loaded one.
            string current = assemblyName.Split(',')[0];
            var assems = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assem in assems)
            {
                // The first loaded assembly with that simple name wins, and a miss inside it is
                // not retried in the other assemblies.
                if (current == assem.FullName.Split(',')[0])
                {
                    typeToDeserialize = assem.GetType(typeName);
                    break;
                }
            }  

            // Returning null lets the formatter apply its own default binding.
            if (typeToDeserialize == null)
            {
                // Fall back to resolving the type by its assembly-qualified name.
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            }

            return typeToDeserialize;
        }
    }
}
