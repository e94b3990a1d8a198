/*
 * Reads and writes the three-element JSON array used to store an object's type alongside its
 * properties: element 0 holds the class full name, element 1 the property array and element 2 the
 * assembly full name. GetJsonStructure builds that shape, and the getters read single parts back.
 * GetNewInstanceFor loads the named assembly and creates an instance of the named type through
 * AssemblyManager. LogDeserializationError records a structure that could not be turned back into
 * an object.
 */
using System;
using Newtonsoft.Json;



namespace DesktopDictation.Macros
{
    class JsonMacrosHelper
    {
        /// <summary>
        /// Key names used inside the JSON objects; CLASS_FULL_NAME and ASSEMBLY_FULL_NAME name the
        /// entries of elements 0 and 2.
        /// </summary>
        public static string CLASS_FULL_NAME = "ClassFullName";
        public static string ASSEMBLY_FULL_NAME = "AssemblyFullName";
        public static string DISPLAY_FORM = "DisplayForm";
        public static string SPOKEN_FORM = "SpokenForm";
        public static string ACTION = "Action";
        public static string FOREGROUND_WINDOW_NAME = "ForegroundWindowName";
        public static string MACROS = "Macros";

        public static JavaScriptArray GetJsonStructure(Type type, JavaScriptArray arrayProperties)
        {
            if (type == null)
            {
                throw new Exception("Can't convert to JSON (for storing to CDS) without a type. Type parameter is null");
            }

            // Element order matters because readers index 0, 1 and 2 directly, e.g.
            // [{ClassFullName: ...}, [props], {AssemblyFullName: ...}].
            JavaScriptArray structureArray = new JavaScriptArray();

            JavaScriptObject assemblyIformation = new JavaScriptObject();
            JavaScriptObject classInformation = new JavaScriptObject();

            classInformation.Add(CLASS_FULL_NAME, type.FullName);
            assemblyIformation.Add(ASSEMBLY_FULL_NAME, type.Assembly.FullName);

            structureArray.Add(classInformation);
            structureArray.Add(arrayProperties);
            structureArray.Add(assemblyIformation);
            return structureArray;
        }

        public static string GetFullClassName(String jsonStructure)
        {
            String full_class_name = null;
            // A null input returns null. Element 0 may be either an object holding the class name
            // or the class name as a plain string, and both are accepted.
            if (jsonStructure != null)
            {
                JavaScriptArray structureArray = (JavaScriptArray)JavaScriptConvert.DeserializeObject(jsonStructure);
                JavaScriptObject classInformation = structureArray[0] as JavaScriptObject;
                full_class_name = classInformation != null ? (string)classInformation[CLASS_FULL_NAME] : (string)structureArray[0];
            }
            return full_class_name;
        }

        public static void LogDeserializationError(JavaScriptArray jsonStructure)
        {
            // Every exception, including one thrown by Logging, is swallowed here, so logging does
            // not disturb the caller.
            try
            {
                if (jsonStructure != null)
                {
                    String strJsonStructure = null;
                    try
                    {
                        strJsonStructure = JavaScriptConvert.SerializeObject(jsonStructure);
                    }
                    catch (Exception)
                    {
                        Logging.writeLine("LogDeserializationError:: Failed to convert jsonStructure parameters into a Json string");
                        return;
                    }

                    if (strJsonStructure != null)
                    {
                        Logging.writeLine("LogDeserializationError:: jsonStructure could not be converted into an object (group, macro or action). jsonStructure is: " + strJsonStructure);
                    }
                }
                else
                {
                    Logging.writeLine("LogDeserializationError:: jsonStructure parameter is null");
                }
            }
            catch (Exception)
            {
            }
        }

        public static JavaScriptArray GetArrayProperties(JavaScriptArray jsonStructure)
        {
            JavaScriptArray arrayOfProperties = null;
            // Returns element 1 cast to an array, or null when the structure or that element is
            // null.
            if (jsonStructure != null && jsonStructure[1] != null)
            {
                arrayOfProperties = (JavaScriptArray)jsonStructure[1];
            }
            return arrayOfProperties;
        }

        public static Object GetNewInstanceFor(JavaScriptArray jsonStructure)
        {
            string class_full_name = null;
            string assembly_full_name = null;
            string exeDir = FileSystem.getAssemblyDir();
            Object newInstance = null;

            class_full_name = (string)((JavaScriptObject)jsonStructure[0])[CLASS_FULL_NAME];
            assembly_full_name = (string)((JavaScriptObject)jsonStructure[2])[ASSEMBLY_FULL_NAME];

            System.Reflection.AssemblyName assemblyNameCheck = new System.Reflection.AssemblyName(assembly_full_name);

            // For this application's own assembly only the simple name is kept, so loading does
            // not hinge on the version, culture or key recorded in the stored full name; other
            // assemblies load by the full name as stored.
            if (assemblyNameCheck.Name == "DesktopDictation")
            {
                assembly_full_name = assemblyNameCheck.Name;
            }

            System.Reflection.Assembly myAssembly = AssemblyManager.LoadAssembly(assembly_full_name);
            newInstance = AssemblyManager.GetInstance(myAssembly.GetType(class_full_name));
            return newInstance;
        }
    }
}
