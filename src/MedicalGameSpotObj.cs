/*
 * Pooled wrapper for one mini-game spot view: New reuses a recycled instance or loads the prefab,
 * and Init binds MedicalGameSpot to it.
 */
namespace PoolSystem
{
    /// <summary>
    /// 小游戏色块，由MedicalMiniGame放到表盘上
    /// </summary>
    public class MedicalGameSpotObj : PoolObject<MedicalGameSpotObj>
    {
        private const string PREFAB_PATH = "PoolObj/MedicalGameSpot";

        public MedicalGameSpot MedicalGameSpot;

        public static MedicalGameSpotObj New()
        {
            return New(PREFAB_PATH);
        }

        protected override void Init()
        {
            // This runs only when a new object is loaded, so a recycled spot keeps its first
            // binding.
            MedicalGameSpot = MedicalGameSpot.BuildBind(Obj);
        }
    }
}
