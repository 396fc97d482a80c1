/*
 * Holds the dock's tunable behaviour as static state and keeps the physics forces derived from it
 * in step. Setting a bounce, jump or gravity magnitude recomputes a force whose direction depends
 * on DockInfo.Instance.DockPosition. Elasticity and spring stiffness are passed to the live
 * WorkSpace polygon and model springs when those exist. The static constructor runs all three
 * force updates on first use of the class, so DockInfo.Instance must already be usable then.
 * Derived forces reflect the dock position at their last update, and a later position change alone
 * does not refresh them.
 */
using System.Windows.Forms;

using WinPridaraDock;
using WinPridaraDock.Physics;
using WinPridaraDock.Physics.Connectors;
using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Forces;
using static WinPridaraDock.Physics.Forces.Friction;
using static WinPridaraDock.Physics.Forces.Gravity;


namespace WinPridaraDock {
    public class Settings {

        private static bool hideDockEnable = true;
        public static bool HideDockEnable {
            get {
                return hideDockEnable;
            }
            // Only disabling has a side effect: it shows the dock at once through
            // StartUp.Instance. Enabling just stores the flag.
            set {
                hideDockEnable = value;
                if(!value)
                    StartUp.Instance.ShowDock();
            }
        }

        /// <summary>
        /// The Enable flags are plain fields, so toggling them recomputes nothing, unlike the
        /// magnitude setters.
        /// </summary>
        public static bool BounceEnable = true;
        private static float bounceForceMagnitude = 10000;
        public static float BounceForceMagnitude {
            get {
                return bounceForceMagnitude;
            }
            // Storing and then recomputing keeps BounceForce in line with the new magnitude.
            // Setting the field alone would leave the old force in place.
            set {
                bounceForceMagnitude = value;
                UpdateBounceForce();
            }
        }

        /// <summary>
        /// Builds a force pointing away from the dock's edge or corner, giving each axis either the
        /// full magnitude, its negation or zero. For Top_Right with magnitude 10000 the result is
        /// (-10000, 10000). Corner positions put the magnitude on both axes, so that vector is
        /// about 1.41 times as long as an edge one. Each component is the negation of what
        /// UpdateGravity sets for the same position.
        /// </summary>
        public static void UpdateBounceForce() {
            if(DockInfo.Instance.DockPosition == DockPositions.Top_Left) {
                bounceForce = new Force(bounceForceMagnitude, bounceForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Top_Center) {
                bounceForce = new Force(0, bounceForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Top_Right) {
                bounceForce = new Force(-1 * bounceForceMagnitude, bounceForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Left) {
                bounceForce = new Force(bounceForceMagnitude, 0);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Center) {
                // A centred dock has no edge to push away from, so the force is zero.
                bounceForce = new Force(0, 0);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Right) {
                bounceForce = new Force(-1 * bounceForceMagnitude, 0);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Left) {
                bounceForce = new Force(bounceForceMagnitude, -1 * bounceForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Center) {
                bounceForce = new Force(0, -1 * bounceForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Right) {
                bounceForce = new Force(-1 * bounceForceMagnitude, -1 * bounceForceMagnitude);
            }
            else {
                // Any position not listed above falls back to the Bottom_Center direction.
                bounceForce = new Force(0, -1* bounceForceMagnitude);
            }
        }

        /// <summary>
        /// Every branch of UpdateBounceForce assigns this, and the static constructor calls it, so
        /// it holds a value once the class is initialised.
        /// </summary>
        private static Force bounceForce;
        public static Force BounceForce {
            get {
                return bounceForce;
            }
        }

        public static bool JumpEnable = true;
        private static float jumpForceMagnitude = 100000;
        public static float JumpForceMagnitude {
            get {
                return jumpForceMagnitude;
            }
            set {
                jumpForceMagnitude = value;
                UpdateJumpForce();
            }
        }

        /// <summary>
        /// Uses the same direction table as UpdateBounceForce, scaled by jumpForceMagnitude. With
        /// the default 100000 and Bottom_Left it yields (100000, -100000).
        /// </summary>
        public static void UpdateJumpForce() {
            if(DockInfo.Instance.DockPosition == DockPositions.Top_Left) {
                jumpForce = new Force(jumpForceMagnitude, jumpForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Top_Center) {
                jumpForce = new Force(0, jumpForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Top_Right) {
                jumpForce = new Force(-1 * jumpForceMagnitude, jumpForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Left) {
                jumpForce = new Force(jumpForceMagnitude, 0);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Center) {
                jumpForce = new Force(0, 0);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Right) {
                jumpForce = new Force(-1 * jumpForceMagnitude, 0);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Left) {
                jumpForce = new Force(jumpForceMagnitude, -1 * jumpForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Center) {
                jumpForce = new Force(0, -1 * jumpForceMagnitude);
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Right) {
                jumpForce = new Force(-1 * jumpForceMagnitude, -1 * jumpForceMagnitude);
            }
            else {
                jumpForce = new Force(0, -1* jumpForceMagnitude);
            }
        } 

        private static Force jumpForce;
        public static Force JumpForce {
            get {
                return jumpForce;
            }
        }

        public static bool GravityEnable = true;
        private static float gravityMagnitude = 100;
        public static float GravityMagnitude {
            get {
                return gravityMagnitude;
            }
            set {
                gravityMagnitude = value;
                UpdateGravity();
            }
        }

        /// <summary>
        /// Unlike the other two updates, this writes the X and Y components of the statically
        /// imported GravityForce directly rather than assigning a new Force. The vector points
        /// toward the dock. For example, Bottom_Right with magnitude 100 gives (100, 100), the
        /// exact opposite of its bounce direction.
        /// </summary>
        public static void UpdateGravity() {
            if(DockInfo.Instance.DockPosition == DockPositions.Top_Left) {
                GravityForce.X = -1 * gravityMagnitude;
                GravityForce.Y = -1 * gravityMagnitude;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Top_Center) {
                GravityForce.X = 0;
                GravityForce.Y = -1 * gravityMagnitude;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Top_Right) {
                GravityForce.X = gravityMagnitude;
                GravityForce.Y = -1 * gravityMagnitude;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Left) {
                GravityForce.X = -1 * gravityMagnitude;
                GravityForce.Y = 0;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Center) {
                GravityForce.X = 0;
                GravityForce.Y = 0;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Center_Right) {
                GravityForce.X = gravityMagnitude;
                GravityForce.Y = 0;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Left) {
                GravityForce.X = -1 * gravityMagnitude;
                GravityForce.Y = gravityMagnitude;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Center) {
                GravityForce.X = 0;
                GravityForce.Y = gravityMagnitude;
            }
            else if(DockInfo.Instance.DockPosition == DockPositions.Bottom_Right) {
                GravityForce.X = gravityMagnitude;
                GravityForce.Y = gravityMagnitude;
            }
            else {
                GravityForce.X = 0;
                GravityForce.Y = gravityMagnitude;
            }
        }


        private static float elasticityDefault = .9f;
        /// <summary>
        /// Returns the live polygon's value when WorkSpace and its Poly exist, otherwise the stored
        /// default. The result can therefore differ from the last value set if Poly was changed
        /// elsewhere.
        /// </summary>
        public static float Elasticity {
            get {
                if(WorkSpace.Instance == null || WorkSpace.Instance.Poly == null)
                    return elasticityDefault;
                else
                    return WorkSpace.Instance.Poly.Elasticity;
            }
            set {
                // The value is stored in elasticityDefault in every case, so the getter still
                // returns it while no polygon exists. The live polygon is updated only if it
                // already exists.
                elasticityDefault = value;
                if(WorkSpace.Instance != null && WorkSpace.Instance.Poly != null)
                    WorkSpace.Instance.Poly.Elasticity = value;
            }
        }

        private static float springKDefault = .8f;
        /// <summary>
        /// The getter returns only the stored value and never reads the springs back.
        /// </summary>
        public static float SpringK {
            get {
                return springKDefault;
            }
            set {
                springKDefault = value; 

                // Without a model or connector list the value is only stored, and no spring is
                // touched.
                if(StartUp.Instance == null || StartUp.Instance.Model == null || StartUp.Instance.Model.Connectors == null)
                    return;
                
                Spring spring;
                // Only springs with the dock's entity at either end get the new K. All other
                // connectors keep their stiffness.
                foreach(IConnector connector in StartUp.Instance.Model.Connectors) 
                    if((spring = connector as Spring) != null)
                        if(spring.EntityA == DockInfo.Instance.Entity || spring.EntityB == DockInfo.Instance.Entity)
                            spring.K = value;
            }
        }

        /// <summary>
        /// There is no backing field: reads and writes go straight to GlobalFriction.Amount from
        /// the statically imported Friction type.
        /// </summary>
        public static float GlobalFrictionAmount {
            get {
                return GlobalFriction.Amount;
            }
            set {
                GlobalFriction.Amount = value;
            }
        }


        /// <summary>
        /// Runs once before the class is first used and seeds all three derived forces from the
        /// default magnitudes. It therefore depends on DockInfo.Instance being available at that
        /// moment.
        /// </summary>
        static Settings() {
            UpdateBounceForce();
            UpdateJumpForce();
            UpdateGravity();
        }
    }
}
