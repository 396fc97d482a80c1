using System;
using System.Drawing;
using System.Collections;

using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Connectors;
using WinPridaraDock.Physics.Constraints;
using WinPridaraDock.Physics.Forces;

namespace WinPridaraDock.Physics
{
    /**The model to be simulated. Contains all entities, connectors, constraints and polygons. */
    public class Model
    {
        // list of entities contained in the simulation
        private ArrayList entities;

        // list of connectors in the simulation
        private ArrayList connectors;

        // list of constraints in the simulation
        private ArrayList constraints;

        // polygons added to the simulation
        private ArrayList polygons;

        // time between frames
        private float lastDeltaTime;

        /** Creates a new simulation model. */
        public Model()
        {
            entities = new ArrayList();
            constraints = new ArrayList();
            connectors = new ArrayList();
            polygons = new ArrayList();
        }

        /** Performs one interation of the simulator. */
        public void Step(float deltaTime)
        {
            // add up all externally applied forces to each entity
            AccumulateForces();

            // move entities 
            foreach (Entity ent in entities)
            {
                // Integration comes before the constraint passes, so the constraints correct
                // freshly predicted positions.
                ent.Integrate(deltaTime);
            }

            // constrain the model
            foreach (IConstraint constraint in constraints)
            {
                constraint.Constrain();
            }

            // constrain the model again, backwards
            for (int i = constraints.Count - 1; i >= 0; --i)
            {
                ((IConstraint)constraints[i]).Constrain();
            }

            // constrain for polygons
            foreach (Polygon polygon in polygons)
            {
                // Polygons run after all constraints, so walls get the final correction in each
                // step.
                foreach (Entity entity in entities)
                {
                    polygon.Constrain(entity, deltaTime);
                }
            }

            lastDeltaTime = deltaTime;
        }

        //Gets the forces acting on all entities via connectors and global forces.
        private void AccumulateForces()
        {
            // calculate and accumulate forces on each entity
            foreach (IConnector conn in connectors)
            {
                // Connectors update their force objects first, so the entities below sum the
                // current spring forces.
                conn.Calculate();
            }

            foreach (Entity ent in entities)
            {
                ent.AccumulateForces();
            }
        }

        /** Finds the nearest entity to a given position */
        public IEntity FindNearest(float x, float y)
        {
            IEntity nearest = null;

            // Returns null when there are no entities. On equal distances the earlier entity wins.
            float minDist = float.MaxValue;
            float currDist;

            foreach (IEntity entity in entities)
            {
                currDist = ((Entity)entity).Distance(x, y);

                if (nearest == null || currDist < minDist)
                {
                    minDist = currDist;
                    nearest = entity;
                }
            }

            return nearest;
        }

        /** Removes all connectors, constraints and entities from the simulation. */
        public void ClearEnvironment()
        {
            // Polygons are kept.
            entities.Clear();
            constraints.Clear();
            connectors.Clear();
        }

        /** Adds an entity to the model. */
        public Entity AddEntity(float x, float y, float mass, object data)
        {
            Entity ent = new Entity(x, y, mass, data);

            entities.Add(ent);

            return ent;
        }

        /** Adds a new connector to the model. */
        public void AddConnector(IConnector conn)
        {
            connectors.Add(conn);

            // A connector is also registered as a constraint so its Constrain runs in Step.
            AddConstraint(conn);
        }

        /** Adds a new constraint to the model. */
        public void AddConstraint(IConstraint con)
        {
            constraints.Add(con);
        }

        /** Removes a given entity from the model. */
        public void RemoveEntity(IEntity ent)
        {
            // Connectors still referencing this entity remain until ValidateConnectors runs.
            entities.Remove(ent);
        }

        /** Removes a given connector from the model. */
        public void RemoveConnector(IConnector conn)
        {
            connectors.Remove(conn);

            RemoveConstraint(conn);
        }

        /** Removes a constraint from the model. */
        public void RemoveConstraint(IConstraint con)
        {
            constraints.Remove(con);
        }

        //Destroys the connectors of the removed entities by checking them at every iteration on the constraints
        public void ValidateConnectors()
        {
            for (int i = 0; i < connectors.Count; i++)
            {
                IConnector conn = connectors[i] as IConnector;
                // Drops a connector when either end is no longer in the entity list. Spacers are
                // not connectors and are never checked here.
                if (!entities.Contains(conn.EntityA) || !entities.Contains(conn.EntityB))
                {
                    connectors.Remove(conn);
                    constraints.Remove(conn);
                    // Removal shifts the next item into slot i, so i is revisited.
                    i--;
                }
            }
        }

        /** Adds a rectangle entity to the model. */
        public Polygon AddRectangle(float elasticity, float x0, float y0, float x1, float y1)
        {
            // Not enclosing: points are pushed out of the rectangle.
            bool enclosing = false;

            PointF[] points = new PointF[4];

            // With x0 < x1 and y0 < y1, this vertex order makes every edge normal point outward,
            // which ContainsPoint and ReflectEntity rely on.
            points[0] = (new PointF(x0, y0));
            points[1] = (new PointF(x0, y1));
            points[2] = (new PointF(x1, y1));
            points[3] = (new PointF(x1, y0));

            return AddPolygon(enclosing, elasticity, points);
        }

        /** Adds an enclosing rectangle entity to the model. */
        public Polygon AddEnclosingRectangle(float elasticity, float x0, float y0, float x1, float y1)
        {
            // Enclosing: points are kept inside the rectangle.
            bool enclosing = true;

            PointF[] points = new PointF[4];

            points[0] = (new PointF(x0, y0));
            points[1] = (new PointF(x0, y1));
            points[2] = (new PointF(x1, y1));
            points[3] = (new PointF(x1, y0));

            return AddPolygon(enclosing, elasticity, points);
        }

        /** Adds a polygon to the model. */
        public Polygon AddPolygon(bool enclosing, float elasticity, params PointF[] points)
        {
            // The polygon gets no entity, so its vertices are absolute and it never moves.
            Polygon pol = new Polygon(enclosing, elasticity, points);

            polygons.Add(pol);

            return pol;
        }

        /** Adds a new spring connecting two entities. */
        public Spring AddSpring(IEntity a, IEntity b, int length, float K)
        {
            // Registered directly in both lists, the same as AddConnector does.
            Spring spring = new Spring(a, b, length, K);

            // add new connector
            connectors.Add(spring);

            // add new constraint
            constraints.Add(spring);

            return spring;
        }

        /** Adds a new rope between two entities. */
        public Rope AddRope(IEntity a, IEntity b, int length)
        {
            Rope rope = new Rope(a, b, length);

            // add new connector
            connectors.Add(rope);
            constraints.Add(rope);

            return rope;
        }

        /** Adds a new spacer between two entities. */
        public Spacer AddSpacer(IEntity a, IEntity b, int length)
        {
            Spacer spacer = new Spacer(a, b, length);

            // Registered only as a constraint, so ValidateConnectors never removes it.
            constraints.Add(spacer);

            return spacer;
        }

        /** Adds an anchor entity at a given position. */
        public AnchoredEntity AddAnchor(int x, int y)
        {
            AnchoredEntity ent = new AnchoredEntity(x, y);
            entities.Add(ent);

            return ent;
        }

        // entities getter
        public ArrayList Entities
        {
            get
            {
                // Returns the live list. Changing it while Step enumerates it throws
                // InvalidOperationException.
                return entities;
            }
        }

        // connectors getter
        public ArrayList Connectors
        {
            get
            {
                return connectors;
            }
        }

        // constraints getter
        public ArrayList Constraints
        {
            get
            {
                return constraints;
            }
        }
    }
}
