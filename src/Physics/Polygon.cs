using System;
using System.Drawing;
using WinPridaraDock.Physics.Entities;

namespace WinPridaraDock.Physics
{
	/** Simulates work compounds with entities within. */
	public class Polygon
	{
		// number of vertices
		//can also be used to store the number of points of the polygon
		private int numPoints;

    	// vertex molds - vertices will be calculated relative to entity
		private PointF[] points;

		// stores the normalized normal on the right side of a given vertex
		private Vector[] normals;

		// indicates if the polygon encloses or disqualifies entities
		private bool enclosing;

		// simulates elastic collision if entities collide
		private float elasticity;

		// the entity whos position is applied to the polygon
		IEntity entity;

		/** Initializes the polygon with the given enclosing property,
		 * elasticity and entities so they are coupled to the polygon. */
        public Polygon(bool enclosing, float elasticity, IEntity ent, params PointF[] points)
			: this(enclosing, elasticity, points)
		{ 
			// With an entity, the vertices are offsets from its position and the polygon moves
			// with it.
			entity = ent;
		}

		/** Initializes the polygon with the given enclosing property
		 * and elasticity. */
		public Polygon(bool enclosing, float elasticity, params PointF[] points)
		{
			this.elasticity = elasticity;
			numPoints = points.Length;

			this.points = new PointF[numPoints];
			// Copies the caller's array, so later edits to it do not reshape the polygon.
			Array.Copy(points, this.points, numPoints);

			this.enclosing = enclosing;

			// calculate normals
			normals = new Vector[numPoints];
			for (int i=0; i<numPoints; i++)
			{ 
				// next relative to the current
				int j = (i + 1) % numPoints;

				float xDist = this.points[j].X - this.points[i].X;
				float yDist = this.points[j].Y - this.points[i].Y;
		
				// normalized edge from vi -> vj
				float edgeMag = (float)Math.Sqrt( xDist * xDist + yDist * yDist );
				// Unit normal of the edge rotated as (-dy, dx). For example, edge (0,0) to (0,10)
				// gives (-1, 0).
				normals[i].X = -yDist / edgeMag;
				normals[i].Y =  xDist / edgeMag;
			}
		}

		public void Constrain(Entity entity, float step)
		{ 
			// no collision measurement necessary
			if(this.entity == entity) 
			{
				// A polygon never pushes its own entity.
				return;
			}

			// The dock entity and the cursor anchor are never pushed by any polygon.
			if(entity == DockInfo.Instance.Entity || entity == WorkSpace.Instance.CursorAnchor)
			{
				return;
			}

			// if not contained, return
			if (!ContainsPoint(entity.Position))
			{ 
				// Correction happens only when ContainsPoint is true, meaning the point is outside
				// an enclosing polygon or inside a non-enclosing one.
				return;
			}
			
			ReflectEntity(entity, step);
		}

		/** Determines if a point is contained within the polygon. Should be
		 * overridden in derived classes. */
		public virtual bool ContainsPoint(PointF point)
		{
			// relative positions
			float xOff = 0;
			float yOff = 0;

			if (entity != null)
			{ 
				xOff = entity.Position.X;
				yOff = entity.Position.Y;
			}

			for (int i = 0; i < points.Length; ++i)
			{
				// distance between entity and vertex
				float xDist = point.X - (points[i].X + xOff);
				float yDist = point.Y - (points[i].Y + yOff);
				
				// find out if it's collisioning
				if (normals[i].X * xDist + normals[i].Y * yDist >= 0 )
				{ 
					return enclosing;
				}
			}

			return !enclosing;
		}

		/** Redirects the entity by the shortest path back within the polygon. */
		public void ReflectEntity(Entity entity, float step)
		{
			// find closest vertex
			int closest = 0;
			float edgeDist = 0;
            Vector correctionDir = new Vector(0, 0);

			// relative positions
			float xOff = 0;
			float yOff = 0;

			if(this.entity != null) 
			{ 
				xOff = this.entity.Position.X;
				yOff = this.entity.Position.Y;
			}

			// reflect down the closest edge normal
			float dist = -1000;
			for (int i = 0; i < points.Length; ++i)
			{
				// should be negative if entity is inside, this is what ContainsPoint returns
				edgeDist = normals[i].X * (entity.Position.X - (points[i].X + xOff)) + 
					normals[i].Y * (entity.Position.Y - (points[i].Y + yOff));

				if (edgeDist > dist)
				{ 
					dist = edgeDist;
					closest = i;
					correctionDir = normals[i];
				}
			}

			// Pushes back (1 + elasticity) times the signed distance along the normal. For
			// example, dist 4 and elasticity 0.5 move the point 6 back, ending 2 past the edge.
			if (this.entity == null)
			{
				// correct the entities position
				entity.Position = new PointF(
					entity.Position.X - (1+elasticity) * dist * correctionDir.X, 
					entity.Position.Y - (1+elasticity) * dist * correctionDir.Y);

				// get back the correct previous position
				dist = correctionDir.X * (entity.PreviousPosition.X - points[closest].X) + 
					correctionDir.Y * (entity.PreviousPosition.Y - points[closest].Y);

				// correct the previous position
				entity.PreviousPosition = new PointF(entity.PreviousPosition.X - (1 + elasticity) * dist * correctionDir.X,
					entity.PreviousPosition.Y - (1 + elasticity) * dist * correctionDir.Y);
			}
			else
			{
				// treat entity.PreviousPosition as the velocity vectors

				// get the velocity vectors of each entity
				Vector va = this.entity.Velocity;
				Vector vb = entity.Velocity;

				// amounts to correct them
				float ma = this.entity.Mass;
				float mb = entity.Mass;

				float e = elasticity;

				// The one-dimensional collision formula applied per axis. With equal masses and
				// elasticity 1 the velocities swap; with elasticity 0 both take the average.
				Vector nv2a = new Vector(va.X * (ma - e * mb) / (ma + mb) + vb.X * (e + 1) * (mb / (ma + mb)),
					va.Y * (ma - e * mb) / (ma + mb) + vb.Y * (e + 1) * (mb / (ma + mb)));

				Vector nv2b = new Vector(vb.X * (mb - e * ma) / (ma + mb) + va.X * (e + 1) * (ma / (ma + mb)),
					vb.Y * (mb - e * ma) / (ma + mb) + va.Y * (e + 1) * (ma / (ma + mb)));
				
				// calculate the amoun for each masses to correct
				float amount = this.entity.Mass / (this.entity.Mass + entity.Mass);

				// correct positions
				entity.Position = new PointF(
					entity.Position.X - (1 + elasticity) * dist * correctionDir.X * amount, 
					entity.Position.Y - (1 + elasticity) * dist * correctionDir.Y * amount);

				this.entity.Position = new PointF(
					this.entity.Position.X + (1 + elasticity) * dist * correctionDir.X * (1 - amount), 
					this.entity.Position.Y + (1 + elasticity) * dist * correctionDir.Y * (1 - amount));

				// correct velocity withough caring about the PointF's magnitude, that is defined as the velocity vector
				entity.PreviousPosition = new PointF(entity.Position.X - nv2b.X, entity.Position.Y - nv2b.Y);
				this.entity.PreviousPosition = new PointF(this.entity.Position.X - nv2a.X, this.entity.Position.Y - nv2a.Y);
			}
		}

		/** Entity accesor. Entity velocity is applied to all entities the polygon
		 * contains. */
        public IEntity Entity
		{
			get
			{ 
				return entity;
			}
			// Normals depend only on the relative vertices, so swapping the entity shifts the
			// polygon without recomputing them.
			set
			{ 
				entity = value;
			}
		}

		/** Elasticity of collisions within the polygon. */
		public float Elasticity
		{
			get
			{ 
				return elasticity;
			}
			set
			{ 
				elasticity = value;
			}
		}
	}
}
