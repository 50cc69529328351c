/*
 * Benchmark figures for one business code, split into B, C and D bands: range bounds, plus a
 * minimum and maximum for COGSP and for Total_Exp in each band.
 */
using PRIBEZA.App.Data.Interfaces;

namespace PRIBEZA.App.Models.Rates
{
    public class IndustryBenchmark 
    {
        public BusinessCode BusinessCode { get; set; }

        public int BRangeMax { get; set; }

        public int CRangeMin { get; set; }

        public int CRangeMax { get; set; }

        public int DRangeMin { get; set; }

        public int B_Min_COGSP { get; set; }

        public int B_Max_COGSP { get; set; }

        public int C_Min_COGSP { get; set; }

        public int C_Max_COGSP { get; set; }

        public int D_Min_COGSP { get; set; }

        public int D_Max_COGSP { get; set; }

        public int B_Min_Total_Exp { get; set; }

        public int B_Max_Total_Exp { get; set; }

        public int C_Min_Total_Exp { get; set; }

        public int C_Max_Total_Exp { get; set; }

        public int D_Min_Total_Exp { get; set; }

        public int D_Max_Total_Exp { get; set; }

        /// <summary>
        /// True when B_Min_COGSP is zero or more; for example -1 gives false and 0 gives true.
        /// </summary>
        public bool IsManufacturerOrRetail => B_Min_COGSP >= 0;
    }
}
