/*
 * Holds one record of numeric figures along with Year, Quarter, InsurerID, CorrectionNum and three
 * flag-like fields (CodeBase, FilledBase, AutoCalc). The figures form a grid named
 * s_<row>_<column>, where every row carries columns 0 to 3. The rows come in five blocks of five
 * (240–245, 246–251, 252–257, 258–263, 264–269), with no properties for 242, 248, 254, 260 or 266.
 * The last row of each block is typed long? and the others are decimal?. All members are plain
 * auto-properties with no checks, so any mix of values, including all nulls, can be stored.
 */
#nullable disable

namespace PU.Models
{
    public partial class FormsRSW2014_1_Razd_2_4
    {
        /// <summary>
        /// A new instance has ID 0 until something assigns it.
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// Year and Quarter are non-nullable, so an unset instance reports 0 for them rather than
        /// null, unlike InsurerID and CorrectionNum.
        /// </summary>
        public short Year { get; set; }
        public byte Quarter { get; set; }
        public long? InsurerID { get; set; }
        public byte? CorrectionNum { get; set; }
        public byte? CodeBase { get; set; }
        public byte? FilledBase { get; set; }
        public bool? AutoCalc { get; set; }
        /// <summary>
        /// A null cell is distinct from 0, and C# lifts arithmetic over nulls. For example, with
        /// s_240_0 = 5 and s_240_1 = null, s_240_0 + s_240_1 is null, not 5. Code that totals a row
        /// must handle null explicitly.
        /// </summary>
        public decimal? s_240_0 { get; set; }
        public decimal? s_240_1 { get; set; }
        public decimal? s_240_2 { get; set; }
        public decimal? s_240_3 { get; set; }
        public decimal? s_241_0 { get; set; }
        public decimal? s_241_1 { get; set; }
        public decimal? s_241_2 { get; set; }
        public decimal? s_241_3 { get; set; }
        public decimal? s_243_0 { get; set; }
        public decimal? s_243_1 { get; set; }
        public decimal? s_243_2 { get; set; }
        public decimal? s_243_3 { get; set; }
        public decimal? s_244_0 { get; set; }
        public decimal? s_244_1 { get; set; }
        public decimal? s_244_2 { get; set; }
        public decimal? s_244_3 { get; set; }
        /// <summary>
        /// This row is typed long? instead of decimal?, so storing a decimal here needs an explicit
        /// cast, which truncates toward zero: (long)2.7m gives 2.
        /// </summary>
        public long? s_245_0 { get; set; }
        public long? s_245_1 { get; set; }
        public long? s_245_2 { get; set; }
        public long? s_245_3 { get; set; }
        public decimal? s_246_0 { get; set; }
        public decimal? s_246_1 { get; set; }
        public decimal? s_246_2 { get; set; }
        public decimal? s_246_3 { get; set; }
        public decimal? s_247_0 { get; set; }
        public decimal? s_247_1 { get; set; }
        public decimal? s_247_2 { get; set; }
        public decimal? s_247_3 { get; set; }
        public decimal? s_249_0 { get; set; }
        public decimal? s_249_1 { get; set; }
        public decimal? s_249_2 { get; set; }
        public decimal? s_249_3 { get; set; }
        public decimal? s_250_0 { get; set; }
        public decimal? s_250_1 { get; set; }
        public decimal? s_250_2 { get; set; }
        public decimal? s_250_3 { get; set; }
        public long? s_251_0 { get; set; }
        public long? s_251_1 { get; set; }
        public long? s_251_2 { get; set; }
        public long? s_251_3 { get; set; }
        public decimal? s_252_0 { get; set; }
        public decimal? s_252_1 { get; set; }
        public decimal? s_252_2 { get; set; }
        public decimal? s_252_3 { get; set; }
        public decimal? s_253_0 { get; set; }
        public decimal? s_253_1 { get; set; }
        public decimal? s_253_2 { get; set; }
        public decimal? s_253_3 { get; set; }
        public decimal? s_255_0 { get; set; }
        public decimal? s_255_1 { get; set; }
        public decimal? s_255_2 { get; set; }
        public decimal? s_255_3 { get; set; }
        public decimal? s_256_0 { get; set; }
        public decimal? s_256_1 { get; set; }
        public decimal? s_256_2 { get; set; }
        public decimal? s_256_3 { get; set; }
        public long? s_257_0 { get; set; }
        public long? s_257_1 { get; set; }
        public long? s_257_2 { get; set; }
        public long? s_257_3 { get; set; }
        public decimal? s_258_0 { get; set; }
        public decimal? s_258_1 { get; set; }
        public decimal? s_258_2 { get; set; }
        public decimal? s_258_3 { get; set; }
        public decimal? s_259_0 { get; set; }
        public decimal? s_259_1 { get; set; }
        public decimal? s_259_2 { get; set; }
        public decimal? s_259_3 { get; set; }
        public decimal? s_261_0 { get; set; }
        public decimal? s_261_1 { get; set; }
        public decimal? s_261_2 { get; set; }
        public decimal? s_261_3 { get; set; }
        public decimal? s_262_0 { get; set; }
        public decimal? s_262_1 { get; set; }
        public decimal? s_262_2 { get; set; }
        public decimal? s_262_3 { get; set; }
        public long? s_263_0 { get; set; }
        public long? s_263_1 { get; set; }
        public long? s_263_2 { get; set; }
        public long? s_263_3 { get; set; }
        public decimal? s_264_0 { get; set; }
        public decimal? s_264_1 { get; set; }
        public decimal? s_264_2 { get; set; }
        public decimal? s_264_3 { get; set; }
        public decimal? s_265_0 { get; set; }
        public decimal? s_265_1 { get; set; }
        public decimal? s_265_2 { get; set; }
        public decimal? s_265_3 { get; set; }
        public decimal? s_267_0 { get; set; }
        public decimal? s_267_1 { get; set; }
        public decimal? s_267_2 { get; set; }
        public decimal? s_267_3 { get; set; }
        public decimal? s_268_0 { get; set; }
        public decimal? s_268_1 { get; set; }
        public decimal? s_268_2 { get; set; }
        public decimal? s_268_3 { get; set; }
        /// <summary>
        /// This is the last long? row and closes the grid, so no property exists past 269.
        /// </summary>
        public long? s_269_0 { get; set; }
        public long? s_269_1 { get; set; }
        public long? s_269_2 { get; set; }
        public long? s_269_3 { get; set; }
    }
}
