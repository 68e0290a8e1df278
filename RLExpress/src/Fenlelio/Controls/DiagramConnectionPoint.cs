/*
 * An abstract connection point: subclasses draw it and decide its hit area, while the base keeps
 * its diagram position in a Point that X and Y read and write directly.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Fenlelio.Controls
{
	public abstract class DiagramConnectionPoint
	{
		// A connection point.

		public abstract void Draw(Graphics GraphicsContext, bool Filled);

		public abstract bool Contains(Point CheckPoint);

		protected Point m_Point = new Point(0, 0);

		public Point Point
		{
			get { return m_Point; }
			set { m_Point = value; }
		}

		public int X
		{
			get { return m_Point.X; }
			set { m_Point.X = value; }
		}

		public int Y
		{
			get { return m_Point.Y; }
			set { m_Point.Y = value; }
		}
	}
}
