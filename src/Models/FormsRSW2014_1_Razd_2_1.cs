/*
 * Holds one record per tariff code for a Year and Quarter as an Entity Framework entity, pointing
 * at TariffCode through the optional TariffCodeID. Unlike FormsRSW2014_1_1, the insurer ID and
 * correction number are nullable here, and no Insurer navigation is declared. Every amount
 * property is named s_ plus a code and a suffix from 0 to 3, and each may be null.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    public class FormsRSW2014_1_Razd_2_1
    {
        /// <summary>
        /// ID is the key by naming convention. Year and Quarter are non-nullable and default to 0
        /// on a new instance, so an unset period is stored as 0 rather than null.
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// Отчетный год
        /// </summary>
        public short Year { get; set; }
        /// <summary>
        /// Отчетный период
        /// </summary>
        public byte Quarter { get; set; }
        /// <summary>
        /// ИД страхователя
        /// </summary>
        public Nullable<long> InsurerID { get; set; }
        /// <summary>
        /// Номер корректировки
        /// </summary>
        public Nullable<byte> CorrectionNum { get; set; }
        /// <summary>
        /// ИД кода тарифа
        /// </summary>
        public Nullable<long> TariffCodeID { get; set; }
        /// <summary>
        /// Флаг автоматического расчета сумм
        /// </summary>
        public Nullable<bool> AutoCalc { get; set; }

        /// <summary>
        /// Codes 200 to 206 are decimal with suffixes 0 to 3. With nullable arithmetic, s_200_0 =
        /// 100 plus s_201_0 = null yields null, so totals across rows must replace nulls first.
        /// </summary>
        public Nullable<decimal> s_200_0 { get; set; }
        public Nullable<decimal> s_200_1 { get; set; }
        public Nullable<decimal> s_200_2 { get; set; }
        public Nullable<decimal> s_200_3 { get; set; }
        public Nullable<decimal> s_201_0 { get; set; }
        public Nullable<decimal> s_201_1 { get; set; }
        public Nullable<decimal> s_201_2 { get; set; }
        public Nullable<decimal> s_201_3 { get; set; }
        public Nullable<decimal> s_202_0 { get; set; }
        public Nullable<decimal> s_202_1 { get; set; }
        public Nullable<decimal> s_202_2 { get; set; }
        public Nullable<decimal> s_202_3 { get; set; }
        public Nullable<decimal> s_203_0 { get; set; }
        public Nullable<decimal> s_203_1 { get; set; }
        public Nullable<decimal> s_203_2 { get; set; }
        public Nullable<decimal> s_203_3 { get; set; }
        public Nullable<decimal> s_204_0 { get; set; }
        public Nullable<decimal> s_204_1 { get; set; }
        public Nullable<decimal> s_204_2 { get; set; }
        public Nullable<decimal> s_204_3 { get; set; }
        public Nullable<decimal> s_205_0 { get; set; }
        public Nullable<decimal> s_205_1 { get; set; }
        public Nullable<decimal> s_205_2 { get; set; }
        public Nullable<decimal> s_205_3 { get; set; }
        public Nullable<decimal> s_206_0 { get; set; }
        public Nullable<decimal> s_206_1 { get; set; }
        public Nullable<decimal> s_206_2 { get; set; }
        public Nullable<decimal> s_206_3 { get; set; }
        /// <summary>
        /// 207 and 208 are long, the only integer rows before 215i, and converting a decimal into
        /// them needs an explicit cast that drops the fraction.
        /// </summary>
        public Nullable<long> s_207_0 { get; set; }
        public Nullable<long> s_207_1 { get; set; }
        public Nullable<long> s_207_2 { get; set; }
        public Nullable<long> s_207_3 { get; set; }
        public Nullable<long> s_208_0 { get; set; }
        public Nullable<long> s_208_1 { get; set; }
        public Nullable<long> s_208_2 { get; set; }
        public Nullable<long> s_208_3 { get; set; }
        /// <summary>
        /// Codes 210 to 215 return to decimal with the same four suffixes.
        /// </summary>
        public Nullable<decimal> s_210_0 { get; set; }
        public Nullable<decimal> s_210_1 { get; set; }
        public Nullable<decimal> s_210_2 { get; set; }
        public Nullable<decimal> s_210_3 { get; set; }
        public Nullable<decimal> s_211_0 { get; set; }
        public Nullable<decimal> s_211_1 { get; set; }
        public Nullable<decimal> s_211_2 { get; set; }
        public Nullable<decimal> s_211_3 { get; set; }
        public Nullable<decimal> s_212_0 { get; set; }
        public Nullable<decimal> s_212_1 { get; set; }
        public Nullable<decimal> s_212_2 { get; set; }
        public Nullable<decimal> s_212_3 { get; set; }
        public Nullable<decimal> s_213_0 { get; set; }
        public Nullable<decimal> s_213_1 { get; set; }
        public Nullable<decimal> s_213_2 { get; set; }
        public Nullable<decimal> s_213_3 { get; set; }
        public Nullable<decimal> s_214_0 { get; set; }
        public Nullable<decimal> s_214_1 { get; set; }
        public Nullable<decimal> s_214_2 { get; set; }
        public Nullable<decimal> s_214_3 { get; set; }
        public Nullable<decimal> s_215_0 { get; set; }
        public Nullable<decimal> s_215_1 { get; set; }
        public Nullable<decimal> s_215_2 { get; set; }
        public Nullable<decimal> s_215_3 { get; set; }
        /// <summary>
        /// s_215i shares the 215 code but is long, while s_215 is decimal. s_215i_N and s_215_N for
        /// the same N are therefore different types and need a conversion to be assigned to each
        /// other.
        /// </summary>
        public Nullable<long> s_215i_0 { get; set; }
        public Nullable<long> s_215i_1 { get; set; }
        public Nullable<long> s_215i_2 { get; set; }
        public Nullable<long> s_215i_3 { get; set; }

        /// <summary>
        /// This is an optional navigation: when TariffCodeID is null, the row has no tariff code
        /// and this property is null as well. Any member access through it needs a null check.
        /// </summary>
        public virtual TariffCode TariffCode { get; set; }
    }
}
