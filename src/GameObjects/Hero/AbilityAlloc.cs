/*
 * Tracks a hero's points in five abilities, plus a pool of earned points that are not yet
 * assigned.
 */
namespace Telbemex.GameObjects.Hero
{
    /// <summary>
    /// Hero ability allocation. Set amounts up to "maxXs" and as long as total != 40
    /// you can add points to unused.
    /// </summary>
    public class AbilityAlloc
    {
        // maxes
        public const int nMaxWeaponSkill = 10;
        public const int nMaxVitality = 5;
        public const int nMaxSpeed = 10;
        public const int nMaxHealth = 5;
        public const int nMaxPhysique = 10;

        // given point amounts
        public int nWeapon;
        public int nVitality;
        public int nSpeed;
        public int nHealth;
        public int nPhysique;

        // "floating" points
        public int nUnallocated;

        public AbilityAlloc() { }

        /// <summary>
        /// Copies every field into the new instance, so changing the copy leaves the source
        /// untouched.
        /// </summary>
        public AbilityAlloc(AbilityAlloc copy)
        {
            nWeapon = copy.nWeapon;
            nVitality = copy.nVitality;
            nSpeed = copy.nSpeed;
            nHealth = copy.nHealth;
            nPhysique = copy.nPhysique;
            nUnallocated = copy.nUnallocated;
        }

        public bool HasPointsToAllocate()
        {
            // The five per-ability caps above also add up to 40.
            const int nMaxPointsPlusLevels = 40;

            int nCurrUse = nWeapon + nVitality + nSpeed + nHealth + nPhysique;

            // Example: with 2 unallocated and 38 assigned this returns true, but once 40 are
            // assigned it returns false however many points are left over; the per-ability caps
            // are not checked here.
            return (nUnallocated > 0) && (nMaxPointsPlusLevels > nCurrUse);
        }

        public int PointsAllocated()
        {
            return (nWeapon + nVitality + nSpeed + nHealth + nPhysique);
        }

        public void GivePoint()
        {
            // Only grows the pool; nothing here moves a point into an ability.
            nUnallocated++;
        }
    }
}
