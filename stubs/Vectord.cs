// Stand-in for the ModuleWorks CAM kernel's Vectord, which no registry serves:
// a 3D vector of doubles with only the members this library calls.
namespace ModuleWorks
{
    public class Vectord
    {
        public Vectord()
        {
        }

        public Vectord(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }
}
