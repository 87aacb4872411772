/*
 * Turns a list of surface items into WPF 3D models, scaled into a fixed 40-unit box, and caches
 * one GeometryModel3D per item. UpdateSurfaces stores the list and hooks each item's
 * PropertyChanged, so any change on an item re-raises SurfacesModel3DCollection. A bound view then
 * reads that property, and its getter rebuilds the collection through GetModel3DCollection. Items
 * whose SurfaceType is SurfaceItemMesh become a triangulated grid, and items of type
 * SurfaceItemCubes become one mesh of small cubes, one per point. minPoint and maxPoint are fixed
 * at construction and set both the scaling and the axis marks.
 */
using HeatLoadExcel.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HeatLoadExcel.ViewModel
{
    public class SurfacesViewModel : NotifyPropertyBase
    {
        private IList<SurfaceItemBase> surfaces = null;
        /// <summary>
        /// Cache indexed like surfaces: slot i holds the last model built for item i, or null if
        /// none was built. It is reset whenever a different list arrives.
        /// </summary>
        private GeometryModel3D[] GeometryModel3DBuffers = null;

		private double _xAxisMinMark, _xAxisMaxMark, _yAxisMinMark, _yAxisMaxMark, _zAxisMinMark, _zAxisMaxMark;
		/// <summary>
		/// minPoint and maxPoint are the data-space corners of the plotted box. minPoint becomes
		/// the origin, and each axis range is stretched to 40 units.
		/// </summary>
		private Point3D minPoint;
		private Point3D maxPoint;
		private string _XAxisTitle;
		public IList<SurfaceItemBase> Surfaces { get { return surfaces; } }
		/// <summary>
		/// Every read builds a new collection and reuses cached models for items whose points have
		/// not changed.
		/// </summary>
		public Model3DCollection SurfacesModel3DCollection { get { return GetModel3DCollection(); } }
		public string XAxisTitle { get => _XAxisTitle; set => _XAxisTitle = value; }
		private string _YAxisTitle;
		public string YAxisTitle { get => _YAxisTitle; set => _YAxisTitle = value; }
		private string _ZAxisTitle;
		public string ZAxisTitle { get => _ZAxisTitle; set => _ZAxisTitle = value; }

		public double XAxisMinMark
		{
			get { return _xAxisMinMark; }
			set { _xAxisMinMark = value; NotifyPropertyChanged("XAxisMinMark"); }
		}
		public double XAxisMaxMark
		{
			get { return _xAxisMaxMark; }
			set { _xAxisMaxMark = value; NotifyPropertyChanged("XAxisMaxMark"); }
		}

		public double YAxisMinMark
		{
			get { return _yAxisMinMark; }
			set { _yAxisMinMark = value; NotifyPropertyChanged("YAxisMinMark"); }
		}
		public double YAxisMaxMark
		{
			get { return _yAxisMaxMark; }
			set { _yAxisMaxMark = value; NotifyPropertyChanged("YAxisMaxMark"); }
		}

		public double ZAxisMinMark
		{
			get { return _zAxisMinMark; }
			set { _zAxisMinMark = value; NotifyPropertyChanged("ZAxisMinMark"); }
		}
		public double ZAxisMaxMark
		{
			get { return _zAxisMaxMark; }
			set { _zAxisMaxMark = value; NotifyPropertyChanged("ZAxisMaxMark"); }
		}
		public SurfacesViewModel(string xAxisTitle, string yAxisTitle, string zAxisTitle, Point3D minPoint, Point3D maxPoint)
		{
			XAxisTitle = xAxisTitle;
			YAxisTitle = yAxisTitle;
			ZAxisTitle = zAxisTitle;
			this.minPoint = minPoint;
			this.maxPoint = maxPoint;

		}

		/// <summary>
		/// Only a different list instance resets the cache and subscribes handlers. Passing the
		/// same list again just raises SurfacesModel3DCollection, so the view rebuilds and picks up
		/// items whose PointsUpdated is set.
		/// </summary>
		public void UpdateSurfaces(IList<SurfaceItemBase> surfaces)
        {
            if (this.surfaces != surfaces)
            {
                this.surfaces = surfaces;
                GeometryModel3DBuffers = null;
                foreach (SurfaceItemBase s in surfaces)
                {
                    // Any property change raised by an item makes the view reread the whole model
                    // collection.
                    s.PropertyChanged += (o,e) => NotifyPropertyChanged("SurfacesModel3DCollection");
                }
                NotifyPropertyChanged("Surfaces");
            }
            NotifyPropertyChanged("SurfacesModel3DCollection");
        }

		/// <summary>
		/// Builds the collection from visible items only, in list order.
		/// </summary>
		System.Windows.Media.Media3D.Model3DCollection GetModel3DCollection()
		{
			Model3DCollection m = new Model3DCollection();
			if (surfaces != null)
			{
				// A change in item count discards every cached model, because slot positions no
				// longer match the items.
				if (GeometryModel3DBuffers == null || GeometryModel3DBuffers.Count() != surfaces.Count())
				{
					GeometryModel3DBuffers = new GeometryModel3D[surfaces.Count()];
				}
				Point3D center = minPoint;
				// Maps each axis range onto 40 units. Example: X from -20 to 30 gives a scale of
				// 40/50 = 0.8, so a point with X = 5 ends at (5 - (-20)) * 0.8 = 20.
				Vector3D scale = maxPoint - minPoint;
				scale.X = 40.0 / scale.X;
				scale.Y = 40.0 / scale.Y;
				scale.Z = 40.0 / scale.Z;

				// Each setter raises PropertyChanged on every rebuild, even when the value is
				// unchanged.
				XAxisMaxMark = maxPoint.X;
				YAxisMaxMark = maxPoint.Y;
				ZAxisMaxMark = maxPoint.Z;
				XAxisMinMark = minPoint.X;
				YAxisMinMark = minPoint.Y;
				ZAxisMinMark = minPoint.Z;

				int i = 0;
				foreach (SurfaceItemBase item in surfaces)
				{
					if (item.IsVisible)
					{
						GeometryModel3D result = null;
						// Rebuilds when the item reports new points or has no cached model.
						// Otherwise the cached model is reused as it is, together with the
						// material it was built with.
						if (item.PointsUpdated || GeometryModel3DBuffers[i] == null)
						{
							Point3D[][] points = item.GetPoints();
							if (points != null)
							{
								// An unrecognised SurfaceType, or null points, leaves result null,
								// and that null is cached but not added to the collection.
								switch (item.SurfaceType)
								{
									case "SurfaceItemMesh":
										result = GetGeometryModel3DSurface(points, scale, center, item.Opacity, item.Color);
										break;
									case "SurfaceItemCubes":
										// Cubes use only the first row of the point array.
										result = GetGeometryModel3DCubes(points[0], scale, center, item.Opacity, item.Color);
										break;
								}
							}

							GeometryModel3DBuffers[i] = result;
						}
						else
						{
							result = GeometryModel3DBuffers[i];
						}

						if (result != null)
							m.Add(result);
					}
					// The index advances for hidden items too, which keeps cache slots aligned
					// with list positions.
					i++;
				}
			}
			return m;
		}

		/// <summary>
		/// Funkce vrací GeometryModel3D, ktery predstavuje trojrozmerný povrch s danymi parametry
		/// </summary>
		/// <param name="points"> 2D bod v trojrozmernem prostoru</param>
		/// <param name="scale"> rozsah os X,Y,Z pro zmenu meritka</param>
		/// <param name="center"> pocatecní souradnice pro vykreslovanou cast grafu</param>
		/// <param name="opacity"> průhlednost povrchu</param>
		/// <param name="color"> chosen color </param>
		/// <returns>GeometryModel3D</returns>
		public GeometryModel3D GetGeometryModel3DSurface(Point3D[][] points, Vector3D scale, Point3D center, float opacity, Color color)
		{
			// Separate front and back materials with the same colour and opacity make the surface
			// visible from both sides.
			DiffuseMaterial material = new DiffuseMaterial(new SolidColorBrush() { Color = color, Opacity = opacity });
			DiffuseMaterial backMaterial = new DiffuseMaterial(new SolidColorBrush() { Color = color, Opacity = opacity });

			MeshGeometry3D mesh = new MeshGeometry3D();

			// transformace jednotlivych bodu s prislusnou meritkou a vykreslovanou casti grafu
			foreach (Point3D[] rows in points)
			{
				// Positions are added row by row, so the point at row i, column j gets index j + i
				// * columnCount.
				foreach (Point3D point in rows)
				{
					Point3D newPoint = point;
					newPoint.Offset(-center.X, -center.Y, -center.Z);
					newPoint.X *= scale.X;
					newPoint.Y *= scale.Y;
					newPoint.Z *= scale.Z;

					mesh.Positions.Add(newPoint);
				}
			}

			int rowCount = points.Length;
			// The column count comes from the first row. The indexing below relies on every row
			// having that length and on points having at least one row.
			int columnCount = points[0].Length;

			for (int i = 0; i < rowCount - 1; i++)
			{
				// Each grid cell yields two triangles. Example with 3 columns and cell i = 0, j =
				// 0: corners 0, 1, 3 and 4 give triangles (3, 1, 0) and (3, 4, 1).
				for (int j = 0; j < columnCount - 1; j++)
				{
					mesh.TriangleIndices.Add(j + (i + 1) * columnCount);
					mesh.TriangleIndices.Add((j + 1) + i * columnCount);
					mesh.TriangleIndices.Add(j + i * columnCount);

					mesh.TriangleIndices.Add(j + (i + 1) * columnCount);
					mesh.TriangleIndices.Add((j + 1) + (i + 1) * columnCount);
					mesh.TriangleIndices.Add((j + 1) + i * columnCount);
				}
			}

			return new GeometryModel3D
			{
				Geometry = mesh,
				Material = material,
				BackMaterial = backMaterial
			};
		}

		/// <summary>
		/// Funkce vrací GeometryModel3D, ktery predstavuje trojrozmerný povrch s danymi parametry
		/// </summary>
		/// <param name="points"> 2D bod v trojrozmernem prostoru</param>
		/// <param name="scale"> rozsah os X,Y,Z pro zmenu meritka</param>
		/// <param name="center"> pocatecní souradnice pro vykreslovanou cast grafu</param>
		/// <param name="opacity"> průhlednost povrchu</param>
		/// <param name="color"> chosen color</param>
		/// <returns>GeometryModel3D</returns>
		public GeometryModel3D GetGeometryModel3DCubes(Point3D[] points, Vector3D scale, Point3D center, float opacity, Color color)
		{
			DiffuseMaterial material = new DiffuseMaterial(new SolidColorBrush() { Color = color, Opacity = opacity });
			DiffuseMaterial backMaterial = new DiffuseMaterial(new SolidColorBrush() { Color = color, Opacity = opacity });

			MeshGeometry3D mesh = new MeshGeometry3D();

			// transformace jednotlivych bodu s prislusnou meritkou a vykreslovanou casti grafu
			foreach (Point3D point in points)
			{
				Point3D newPoint = point;
				newPoint.Offset(-center.X, -center.Y, -center.Z);
				newPoint.X *= scale.X;
				newPoint.Y *= scale.Y;
				newPoint.Z *= scale.Z;

				// The 0.1 is applied as a half-extent, so each cube is 0.2 units wide in the
				// 40-unit scaled space.
				Add3DCube(mesh, newPoint, 0.1f);
			}

			return new GeometryModel3D
			{
				Geometry = mesh,
				Material = material,
				BackMaterial = backMaterial
			};
		}

		/// <summary>
		/// Funkce prida do modelu tvar s trojrozmerným povrchem s danymi parametry.
		/// </summary>
		/// <param name="mesh">model do ktereho chceme pridat tvar</param>
		/// <param name="center">bod ktery urcuje stred tvaru</param>
		/// <param name="edgeLength"> delka hrany tvaru</param>
		private void Add3DCube(MeshGeometry3D mesh, Point3D center, float edgeLength)
        {
            // Offsets every new index past the vertices already in the mesh, so many cubes share
            // one mesh without their triangles mixing.
            var prevPosCount = mesh.Positions.Count;

            // Create mesh.
            mesh.Positions.Add(new Point3D(center.X - edgeLength, center.Y - edgeLength, center.Z + edgeLength));
            // Vertices 0 to 3 run counterclockwise round the face at +Z, and vertices 4 to 7
            // repeat that order at -Z.
            mesh.Positions.Add(new Point3D(center.X + edgeLength, center.Y - edgeLength, center.Z + edgeLength));
            mesh.Positions.Add(new Point3D(center.X + edgeLength, center.Y + edgeLength, center.Z + edgeLength));
            mesh.Positions.Add(new Point3D(center.X - edgeLength, center.Y + edgeLength, center.Z + edgeLength));
            mesh.Positions.Add(new Point3D(center.X - edgeLength, center.Y - edgeLength, center.Z - edgeLength));
            mesh.Positions.Add(new Point3D(center.X + edgeLength, center.Y - edgeLength, center.Z - edgeLength));
            mesh.Positions.Add(new Point3D(center.X + edgeLength, center.Y + edgeLength, center.Z - edgeLength));
            mesh.Positions.Add(new Point3D(center.X - edgeLength, center.Y + edgeLength, center.Z - edgeLength));

            //0,1,3 1,2,3
            mesh.TriangleIndices.Add(prevPosCount + 0);
            // Six faces of two triangles each give 36 indices per cube, each triangle wound so its
            // front faces outward from the cube.
            mesh.TriangleIndices.Add(prevPosCount + 1);
            mesh.TriangleIndices.Add(prevPosCount + 3);
            mesh.TriangleIndices.Add(prevPosCount + 1);
            mesh.TriangleIndices.Add(prevPosCount + 2);
            mesh.TriangleIndices.Add(prevPosCount + 3);
            //1,5,2 5,6,2 
            mesh.TriangleIndices.Add(prevPosCount + 1);
            mesh.TriangleIndices.Add(prevPosCount + 5);
            mesh.TriangleIndices.Add(prevPosCount + 2);
            mesh.TriangleIndices.Add(prevPosCount + 5);
            mesh.TriangleIndices.Add(prevPosCount + 6);
            mesh.TriangleIndices.Add(prevPosCount + 2);
            //4,0,7 0,3,7
            mesh.TriangleIndices.Add(prevPosCount + 4);
            mesh.TriangleIndices.Add(prevPosCount + 0);
            mesh.TriangleIndices.Add(prevPosCount + 7);
            mesh.TriangleIndices.Add(prevPosCount + 0);
            mesh.TriangleIndices.Add(prevPosCount + 3);
            mesh.TriangleIndices.Add(prevPosCount + 7);
            //3,2,7 2,6,7
            mesh.TriangleIndices.Add(prevPosCount + 3);
            mesh.TriangleIndices.Add(prevPosCount + 2);
            mesh.TriangleIndices.Add(prevPosCount + 7);
            mesh.TriangleIndices.Add(prevPosCount + 2);
            mesh.TriangleIndices.Add(prevPosCount + 6);
            mesh.TriangleIndices.Add(prevPosCount + 7);
            //4,5,0 5,1,0
            mesh.TriangleIndices.Add(prevPosCount + 4);
            mesh.TriangleIndices.Add(prevPosCount + 5);
            mesh.TriangleIndices.Add(prevPosCount + 0);
            mesh.TriangleIndices.Add(prevPosCount + 5);
            mesh.TriangleIndices.Add(prevPosCount + 1);
            mesh.TriangleIndices.Add(prevPosCount + 0);
            //5,4,6 4,7,6
            mesh.TriangleIndices.Add(prevPosCount + 5);
            mesh.TriangleIndices.Add(prevPosCount + 4);
            mesh.TriangleIndices.Add(prevPosCount + 6);
            mesh.TriangleIndices.Add(prevPosCount + 4);
            mesh.TriangleIndices.Add(prevPosCount + 7);
            mesh.TriangleIndices.Add(prevPosCount + 6);
        }
    }
}
