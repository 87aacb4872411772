/*
 * Describes 3D surfaces for plotting. An abstract base holds the shared appearance data (type tag,
 * name, visibility, color, opacity, scale and center) and declares GetPoints, which returns rows
 * of points. One subclass wraps a fixed point array as a single row. The other samples a
 * two-variable function over a rectangular grid each time points are requested. Only IsVisible
 * raises a change notification; the other values are fixed at construction.
 */
using HeatLoadExcel.ViewModel;
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HeatLoadExcel.Model
{
    public abstract class SurfaceItemBase : NotifyPropertyBase
    {
        public bool PointsUpdated { get; protected set; }
        public string SurfaceType { get; private set; }
        public string Name { get; private set; }

        private bool isVisible = true;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                NotifyPropertyChanged("IsVisible");
            }
        }

        public Color Color { get; private set; }

        public Point3D Center { get; private set; }
        public Point3D Scale { get; private set; }

        public float Opacity { get; private set; }

        /// <summary>
        /// IsVisible is set through its property, so construction raises a notification even though
        /// nothing can be subscribed yet. PointsUpdated starts true, and subclasses may reset it.
        /// </summary>
        public SurfaceItemBase(string surfaceType, string name, bool isVisible, Color color, float opacity, Point3D scale, Point3D center = default(Point3D))
        {
            PointsUpdated = true;
            SurfaceType = surfaceType;
            Name = name;
            IsVisible = isVisible;
            Center = center;
            Color = color;
            Opacity = opacity;
            Scale = scale;
        }

        public abstract Point3D[][] GetPoints();
    }

    public class SurfaceItemCubes : SurfaceItemBase
    {
        public const string Id = "SurfaceItemCubes";

        private Point3D[] points;

        public SurfaceItemCubes(Point3D[] points, string name, bool isVisible, Color color, float opacity, Point3D scale, Point3D center) : base(Id, name, isVisible, color, opacity, scale, center)
        {
            this.points = points;
            // Runs after the base constructor has set the flag to true, so a cube item always
            // starts with PointsUpdated false.
            PointsUpdated = false;
        }

        public override Point3D[][] GetPoints()
        {
            return new Point3D[][] { this.points };
        }
    }

    public class SurfaceItemMesh : SurfaceItemBase
    {
        public const string Id = "SurfaceItemMesh";

        public double minX { get; set; }
        public double maxX { get; set; }
        public double minY { get; set; }
        public double maxY { get; set; }
        public double tX { get; set; }
        public double tY { get; set; }
        private Func<double, double, double> PointsFunction { get; set; }
        public SurfaceItemMesh(double minX, double maxX, double minY, double maxY, double tX, double tY, Func<double, double, double> pointsFunction, string name, bool isVisible, Color color, float opacity, Point3D scale, Point3D center) : base(Id, name, isVisible, color, opacity, scale, center)
        {
            this.minX = minX;
            this.maxX = maxX;
            this.minY = minY;
            this.maxY = maxY;
            this.tX = tX;
            this.tY = tY;
            PointsFunction = pointsFunction;
        }

        /// <summary>
        /// The cell counts are truncated, so the upper bounds are excluded. For example, minX 0,
        /// maxX 10, tX 2 gives nX 5 and x values 0, 2, 4, 6, 8. If maxX is less than minX, nX is
        /// negative and the array allocation throws an OverflowException.
        /// </summary>
        public override Point3D[][] GetPoints()
        {
            int nX = (int)((maxX - minX) / tX);
            int nY = (int)((maxY - minY) / tY);
            var points = new Point3D[nX][];

            for (int iX = 0; iX < nX; iX++)
            {
                points[iX] = new Point3D[nY];

                for (int iY = 0; iY < nY; iY++)
                {
                    var x = minX + iX * tX;
                    var y = minY + iY * tY;
                    var z = PointsFunction(x, y);

                    // The coordinates pass through float before being stored in the double-based
                    // Point3D, so they keep only single precision.
                    points[iX][iY] = new Point3D((float)x, (float)y, (float)z);
                }
            }

            return points;
        }
    }
}
