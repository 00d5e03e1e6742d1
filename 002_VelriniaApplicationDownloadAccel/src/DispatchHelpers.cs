/*
 * Reads late-bound COM collections by reflection: it fetches a count property, then reads each
 * element through a property named by its index.
 */
using System; 

namespace Velrinia.Application.DownloadAcceleratorManager
{
    class DispatchHelpers
    {
       
        internal static object[] getObjectArrayFrom__COMObjectArray(Object comObject, String numElementPropertyName) {
            // Convert.ToInt32 accepts whatever numeric or string type the count property returns;
            // a count of zero yields an empty array.
            int numElements = Convert.ToInt32(getPropertyValue(comObject, numElementPropertyName));
            Object[] objectArray = new Object[(uint)numElements];

            for (int i = 0; i < numElements; i++) {
                // Element i is read through a property named "0", "1" and so on.
                objectArray[i] = getPropertyValue(comObject, i.ToString());
            }

            return objectArray;

        }

        internal static Object getPropertyValue(Object dispObject, String property) {
            object retVal = null;
            Type objType = dispObject.GetType();
            // GetProperty binding with no arguments reads the named property by late binding.
            retVal = objType.InvokeMember(property,
                                    System.Reflection.BindingFlags.GetProperty, null,
                                    dispObject, null);
            return retVal;
        }
    }
}
