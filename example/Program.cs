/*
 * Builds an Operation that holds a Tool, writes three values into it through
 * MachiningParamsHandler.Set using dotted path strings, then reads them back with Get into locals
 * and prints them. The operation is held as object because both calls take it by ref as object.
 */
using System;
using ModuleWorks;
using ModuleWorks.ToolpathParameters;
using Zennorex;

namespace Example
{
    public class Tool
    {
        public Vectord Axis { get; set; } = new Vectord(0, 0, 1);

        public TipCompType TipComp { get; set; }

        public double Diameter { get; set; } = 6;
    }

    public class Operation
    {
        public Tool Tool { get; set; } = new Tool();
    }

    public static class Program
    {
        public static void Main()
        {
            object operation = new Operation();
            MachiningParamsHandler.Set(ref operation, "Tool.Diameter", 10.0);
            // Vectord's X is get-only, so this write stores a whole new vector with Y and Z kept,
            // as SetOfOneVectordComponentStoresANewVector checks.
            MachiningParamsHandler.Set(ref operation, "Tool.Axis.X", 0.5);
            MachiningParamsHandler.Set(ref operation, "Tool.TipComp", TipCompType.MCM_5AX_TCT_TIP);

            // Get takes these by ref, so each must be assigned first; its bool result is ignored
            // here.
            var diameter = 0.0;
            var x = 0.0;
            var y = 0.0;
            var z = 0.0;
            var tipComp = TipCompType.MCM_5AX_TCT_CENTER;
            MachiningParamsHandler.Get(ref operation, "Tool.Diameter", ref diameter);
            MachiningParamsHandler.Get(ref operation, "Tool.Axis.X", ref x);
            MachiningParamsHandler.Get(ref operation, "Tool.Axis.Y", ref y);
            MachiningParamsHandler.Get(ref operation, "Tool.Axis.Z", ref z);
            // The lowercase path relies on case-insensitive matching of path parts, which
            // GetReadsPropertiesMethodsIndexesInAnyCase checks.
            MachiningParamsHandler.Get(ref operation, "tool.tipcomp", ref tipComp);
            Console.WriteLine("Tool.Diameter = " + diameter);
            Console.WriteLine("Tool.Axis = (" + x + ", " + y + ", " + z + ")");
            Console.WriteLine("Tool.TipComp = " + tipComp);
        }
    }
}
