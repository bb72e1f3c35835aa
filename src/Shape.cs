using Microsoft.Xna.Framework;
using System;

namespace ThatOrangeGuy
{
    /// <summary>
    /// Convex polygon made from a vertex list, with per-edge normals for projection-based
    /// (separating axis) collision.
    /// </summary>
    class Shape
    {
        /// <summary>
        /// The normalized perpendicular axes for this shape (Useful for collision detection)
        /// </summary>
        public readonly Vector2[] Axes;

        /// <summary>
        /// The position of the shape
        /// </summary>
        public virtual Vector2 Position { get { return position; } set { position = value; } }

        /// <summary>
        /// Returns the coordinates of the shape's center
        /// </summary>
        public Vector2 Center { get { return origin + Position; } }

        /// <summary>
        /// Gets this shape's bounding rectangle around its vertices.
        /// </summary>
        public Rectangle Rectangle { get { return new Rectangle((int)(rectangle.X + Position.X), (int)(rectangle.Y + Position.Y), width, height); } }


        protected Vector2[] vertices;
        protected Vector2[] temporaryVertices;
        protected Vector2 cachedPosition = Vector2.Zero;
        protected int width;
        protected int height;
        protected Vector2 origin = Vector2.Zero;
        protected Rectangle rectangle;
        private Vector2 position;
        public Color Color = Color.White;

        public bool CanBePushed = true;

        /// <summary>
        /// Leaves vertices null, so a subclass must supply vertices before GetVertices or
        /// ProjectOntoAxis is used.
        /// </summary>
        protected Shape()
        {
            Axes = new Vector2[0];
        }
        public Shape(Vector2[] vertices)
        {
            // Consecutive vertices must differ, because normalizing a zero-length edge yields no
            // usable axis.
            if (vertices.Length < 2)
                throw new ArgumentException("A shape must have at least 2 vertices!");
            this.vertices = new Vector2[vertices.Length];
            this.temporaryVertices = new Vector2[vertices.Length];
            this.Axes = new Vector2[vertices.Length];

            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            for (int i = 0; i < vertices.Length; i++)
            {
                this.vertices[i] = vertices[i];
                this.temporaryVertices[i] = vertices[i];
                origin += vertices[i];

                minX = (int)Math.Min(minX, vertices[i].X);
                maxX = (int)Math.Max(maxX, vertices[i].X);
                minY = (int)Math.Min(minY, vertices[i].Y);
                maxY = (int)Math.Max(maxY, vertices[i].Y);
            }
            // The origin is the mean of the vertices, not the area centroid. A 40×20 rectangle
            // gives (20, 10).
            origin /= vertices.Length;
            CanBePushed = true;

            // Bounds are truncated to int, so fractional vertex coordinates lose their fractions
            // in Rectangle.
            width = maxX - minX;
            height = maxY - minY;
            rectangle = new Rectangle(minX, minY, width, height);
            CalculateProjectionAxes();
        }

        /// <summary>
        /// Refreshes this shape's stored projection axes
        /// </summary>
        protected virtual void CalculateProjectionAxes()
        {
            int next;
            for (int i = 0; i < vertices.Length; i++)
            {
                // The edge from the last vertex wraps back to vertex 0, so there is one axis per
                // edge.
                next = i + 1;
                if (next >= vertices.Length)
                    next = 0;
                Axes[i] = Vector2.Normalize(vertices[i] - vertices[next]);
                // Rotating the unit edge direction by 90° gives the edge normal used as a
                // projection axis.
                Axes[i] = new Vector2(-Axes[i].Y, Axes[i].X);
            }
        }

        /// <summary>
        /// Creates a new square or rectangle with the given width and height
        /// </summary>
        /// <param name="width">The width of the rectangle</param>
        /// <param name="height">The height of the rectangle</param>
        /// <returns>A rectangle-shaped Shape</returns>
        public static Shape CreateRectangle(int width, int height)
        {
            return new Shape(new Vector2[]{
                Vector2.Zero, new Vector2(width, 0), new Vector2(width, height), new Vector2(0, height)});
        }


        public static Shape CreateRightTriangle(int width, int height)
        {
            return new Shape(new Vector2[]{ 
                new Vector2(width,height), new Vector2(5, height), new Vector2(0,-4)});

        }

        public static Shape CreateLeftTriangle(int width, int height)
        {
            // The right angle sits at (width, height), and the hypotenuse runs from the
            // bottom-left corner to the top-right corner.
            return new Shape(new Vector2[]{ 
                new Vector2(0, height), new Vector2(width, height), new Vector2(width, 0)});
        }

        /// <summary>
        /// Returns this shape as min and max values when projected onto the given axis
        /// </summary>
        /// <param name="axis">The normalized perpendicular axis</param>
        /// <param name="min">The minimum value</param>
        /// <param name="max">The maximum value</param>
        public virtual void ProjectOntoAxis(Vector2 axis, out float min, out float max)
        {
            Vector2[] projVerts = GetVertices();

            //project vertices onto the axis
            float dot = Vector2.Dot(axis, projVerts[0]);
            min = max = dot;//both hold the same
            for (int i = 0; i < projVerts.Length; i++)
            {
                dot = Vector2.Dot(axis, projVerts[i]);
                if (dot < min)
                    min = dot;
                if (dot > max)
                    max = dot;
            }
        }

        /// <summary>
        /// Returns the vertices of this shape with this shape's
        /// position offset applied to each one
        /// </summary>
        public Vector2[] GetVertices() //This'll get the vertices of the shape after the object has moved.
        {
            // DistanceSquared is never negative, so the offset vertices are rebuilt on every call.
            if (Vector2.DistanceSquared(cachedPosition, Position) >= 0)
            {
                
                cachedPosition = Position;
                for (int i = 0; i < vertices.Length; i++)
                {
                    temporaryVertices[i] = vertices[i] + Position;
                }
            }
            // Returns the shared buffer, which the next call overwrites. Callers must copy it if
            // they keep it.
            return temporaryVertices;
        }
    }
}
