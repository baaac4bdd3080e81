/*
 * Reads and writes values deep inside a parameter object graph through reflection, using
 * dot-separated paths of property or method names such as "A.B[2].C". Get and Set are the public
 * entry points. They hand off to the recursive GetValue and SetValue, which resolve one path
 * segment per call and recurse on the rest of the path. Any exception raised during resolution,
 * casting or assignment reaches the handler in Get or Set, which shows it in a message box and
 * returns false.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Zennorex
{
    public class MachiningParamsHandler
    {
        private static void ShowException(Exception exp)
        {
            MessageBox.Show(exp.ToString(), "Error!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns false and leaves value unchanged when the path does not resolve or resolves to
        /// null; a result that cannot be cast to T throws, is shown in the dialog, and also returns
        /// false.
        /// </summary>
        public static bool Get<T>(ref object toolpathParams, string query, ref T value)
        {
            try
            {
                var retVal = GetValue(toolpathParams, query);
                if (retVal == null)
                    return false;
                value = (T)retVal;
                return true;
            }
            catch (Exception exp)
            {
                ShowException(exp);
                return false;
            }
        }

        public static bool Set<T>(ref object toolpathParams, string query, T value)
        {
            try
            {
                // The first segment is looked up here by exact, case-sensitive name, while
                // SetValue matches names case-insensitively; for any root that is not a Vectord,
                // SetValue replaces this PropertyInfo before it is used.
                var toolpathParamsProperty = toolpathParams.GetType().GetProperty(query.Split('.')[0]);
                // The root has no owning object; SetValue records owners as it descends.
                object oldParent = null;
                SetValue(toolpathParams, oldParent, toolpathParamsProperty, query, value);
                return true;
            }
            catch (Exception exp)
            {
                ShowException(exp);
                return false;
            }
        }

        /// <summary>
        /// Resolves the first segment against the public properties and methods of parent, then
        /// recurses with the text after the first dot on the resolved value; a null anywhere along
        /// the path ends in null.
        /// </summary>
        private static object GetValue(object parent, string query)
        {
            if (parent == null)
                return null;
            var queryParts = query.Split('.');
            if (queryParts.Length == 0)
                return null;
            var objType = parent.GetType();
            var members = objType.GetProperties();
            var methods = objType.GetMethods();
            // Matches a bracketed index of one or two digits (0 to 99); "Items[7]" gives index 7
            // and name "Items", while a three-digit index stays in the name and then matches
            // nothing.
            string pattern = "\\[(\\d|\\d\\d)\\]";
            var part = queryParts[0];
            Match m = Regex.Match(part, pattern, RegexOptions.IgnoreCase);
            bool isArray = false;
            if (m.Success)
            {
                isArray = true;
                part = part.Replace(m.Groups[0].Value, "");
            }

            // Names compare case-insensitively; a single matching property is used even if a
            // method also matches, and a name with no single property or single method match, such
            // as overloaded methods, resolves to null.
            var prop = members.ToList().FindAll(property => { return property.Name.ToLower() == part.ToLower(); });
            var meth = methods.ToList().FindAll(method => { return method.Name.ToLower() == part.ToLower(); });
            if (prop.Count != 1 && meth.Count != 1)
                return null;
            object value = null;
            if (prop.Count == 1)
            {
                // The index goes to the property getter as its index argument; it does not index
                // into the returned value.
                if (isArray)
                    value = prop[0].GetValue(parent, new object[] { int.Parse(m.Groups[1].Value) });
                else
                    value = prop[0].GetValue(parent, null);
            }
            else
            {
                // Methods are called with no arguments, so only parameterless methods can appear
                // in a path.
                value = meth[0].Invoke(parent, null);
            }

            if (queryParts.Length == 1)
                return value;

            // Example: "A.B.C" recurses with "B.C" on the value of A.
            var iDot = query.IndexOf(".");
            string pendingQuery = query.Substring(iDot + 1);
            return GetValue(value, pendingQuery);
        }

        /// <summary>
        /// Walks the path like GetValue, but carries the last property traversed (parentProperty)
        /// and the object it was read from (oldParent), so a Vectord reached on the path can be
        /// replaced as a whole on its owner.
        /// </summary>
        private static void SetValue<T>(object parent, object oldParent, PropertyInfo parentProperty, string query, T value)
        {
            if (parent == null)
                return;
            var queryParts = query.Split('.');
            if (queryParts.Length == 0)
                return;
            var objType = parent.GetType();
            var members = objType.GetProperties();
            var methods = objType.GetMethods();
            string pattern = "\\[(\\d|\\d\\d)\\]";
            var part = queryParts[0];
            Match m = Regex.Match(part, pattern, RegexOptions.IgnoreCase);
            bool isArray = false;
            if (m.Success)
            {
                isArray = true;
                part = part.Replace(m.Groups[0].Value, "");
            }

            var prop = members.ToList().FindAll(property => { return property.Name.ToLower() == part.ToLower(); });
            var meth = methods.ToList().FindAll(method => { return method.Name.ToLower() == part.ToLower(); });
            if (prop.Count != 1 && meth.Count != 1)
                return;

            // Here query holds only the component name. The vector is rebuilt from its current X,
            // Y and Z with that component replaced, then assigned back through the owning
            // property. Example: "Pos.Y" set to 5 on a Pos of (1, 2, 3) assigns (1, 5, 3).
            if (objType.ToString() == "ModuleWorks.Vectord")
            {
                var iDot = query.IndexOf(".");
                string pendingQuery = query.Substring(iDot + 1);
                double x = Convert.ToDouble(GetValue(parent, "X"));
                double y = Convert.ToDouble(GetValue(parent, "Y"));
                double z = Convert.ToDouble(GetValue(parent, "Z"));
                double componentValue = Convert.ToDouble(value);
                ModuleWorks.Vectord vecValue = new ModuleWorks.Vectord();
                switch (pendingQuery.ToLower())
                {
                    case "x":
                        vecValue = new ModuleWorks.Vectord(componentValue, y, z);
                        break;
                    case "y":
                        vecValue = new ModuleWorks.Vectord(x, componentValue, z);
                        break;
                    case "z":
                        vecValue = new ModuleWorks.Vectord(x, y, componentValue);
                        break;
                    default:
                        break;
                }
                try
                {
                    parentProperty.SetValue(oldParent, vecValue, null);
                }
                catch (Exception exp)
                {
                    // Logs and rethrows so the handler in Set shows the dialog and returns false.
                    Console.WriteLine(exp.Message);
                    throw;
                }
                return;
            }


            object partValue = null;
            if (prop.Count == 1)
            {
                // Only a non-final property is read and recorded as the new owner; on the final
                // segment the property is assigned below instead.
                if (queryParts.Length != 1)
                {
                    parentProperty = prop[0];
                    oldParent = parent;
                    if (isArray)
                        partValue = prop[0].GetValue(parent, new object[] { int.Parse(m.Groups[1].Value) });
                    else
                        partValue = prop[0].GetValue(parent, null);
                }
            }
            else
            {
                // A method on the path is descended into but does not become the owner, so
                // oldParent and parentProperty still refer to the last property traversed.
                partValue = meth[0].Invoke(parent, null);
            }

            if (queryParts.Length == 1)
            {
                try
                {
                    // As in GetValue, the parsed index goes to the setter as its index argument.
                    if (isArray)
                        prop[0].SetValue(parent, value, new object[] { int.Parse(m.Groups[1].Value) });
                    else
                        prop[0].SetValue(parent, value, null);

                }
                catch (Exception exp)
                {
                    Console.WriteLine(exp.Message);
                    throw;
                }
            }
            else
            {
                var iDot = query.IndexOf(".");
                string pendingQuery = query.Substring(iDot + 1);
                SetValue(partValue, oldParent, parentProperty, pendingQuery, value);
            }
        }
    }
}
