/*
 * Holds one insurer's filing of the form described above for a given Year and Quarter, as an
 * Entity Framework entity linked to Insurer through InsurerID. Header and signatory fields come
 * first. They are followed by a long run of amount properties named s_ plus a three-digit code and
 * one or two numeric suffixes, grouped under nullable ExistPart_* bytes. Only ID, InsurerID, Year,
 * Quarter, CorrectionNum, WorkStop and ConfirmType always hold a value; everything else may be
 * null, and a stored null stays distinct from zero.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PU.Models
{
    /// <summary>
    /// РСВ за 2014-2016 год часть 1 подраздел 1.1
    /// </summary>
    public class FormsRSW2014_1_1
    {
        /// <summary>
        /// Because it is named ID, Entity Framework takes it as the primary key by convention, so
        /// no Key attribute is needed.
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// Идентификатор страхователя
        /// </summary>
        public long InsurerID { get; set; }
        /// <summary>
        /// Отчетный год
        /// </summary>
        public short Year { get; set; }
        /// <summary>
        /// Отчетный период
        /// </summary>
        public byte Quarter { get; set; }
        /// <summary>
        /// Тип корректировки 
        /// </summary>
        public Nullable<byte> CorrectionType { get; set; }
        /// <summary>
        /// Номер корректировки
        /// </summary>
        public byte CorrectionNum { get; set; }
        /// <summary>
        /// Работа (услуги) прекращены
        /// </summary>
        public byte WorkStop { get; set; }
        /// <summary>
        /// Флаг автоматического расчета сумм
        /// </summary>
        public Nullable<bool> AutoCalc { get; set; }

        /// <summary>
        /// Количество застрахованных лиц
        /// </summary>
        public Nullable<long> CountEmployers { get; set; }
        /// <summary>
        /// Средняя числнность застрахованных лиц
        /// </summary>
        public Nullable<long> CountAverageEmployers { get; set; }
        /// <summary>
        /// Количество страниц с которыми предоставляются документы, подтверждающие данные
        /// </summary>
        public Nullable<byte> CountConfirmDoc { get; set; }
        /// <summary>
        /// Код подтверждения
        /// </summary>
        public byte ConfirmType { get; set; }
        /// <summary>
        /// Фамилия уполномоченного лица
        /// </summary>
        public string ConfirmLastName { get; set; }
        /// <summary>
        /// Имя уполномоченного лица
        /// </summary>
        public string ConfirmFirstName { get; set; }
        /// <summary>
        /// Отчество уполномоченного лица
        /// </summary>
        public string ConfirmMiddleName { get; set; }
        /// <summary>
        /// Название организации
        /// </summary>
        public string ConfirmOrgName { get; set; }
        /// <summary>
        /// Идентификатор типа документа
        /// </summary>
        public Nullable<long> ConfirmDocType_ID { get; set; }
        /// <summary>
        /// Название документа
        /// </summary>
        public string ConfirmDocName { get; set; }
        /// <summary>
        /// Серия на латинице
        /// </summary>
        public string ConfirmDocSerLat { get; set; }
        /// <summary>
        /// Серия на русском языке
        /// </summary>
        public string ConfirmDocSerRus { get; set; }
        /// <summary>
        /// Номер документа
        /// </summary>
        public Nullable<long> ConfirmDocNum { get; set; }
        /// <summary>
        /// Дата выдачи документа
        /// </summary>
        public Nullable<DateTime> ConfirmDocDate { get; set; }
        /// <summary>
        /// Кем выдан документ
        /// </summary>
        public string ConfirmDocKemVyd { get; set; }
        /// <summary>
        /// Дата подачи
        /// </summary>
        public Nullable<DateTime> DateUnderwrite { get; set; }
        /// <summary>
        /// The s_100 group uses suffixes 0 to 5, one property per suffix. Nullable decimal
        /// arithmetic propagates null: s_100_0 = 10 plus s_100_1 = null gives null, not 10, so any
        /// total over these must handle null explicitly, for example with GetValueOrDefault().
        /// </summary>
        public Nullable<decimal> s_100_0 { get; set; }
        public Nullable<decimal> s_100_1 { get; set; }
        public Nullable<decimal> s_100_2 { get; set; }
        public Nullable<decimal> s_100_3 { get; set; }
        public Nullable<decimal> s_100_4 { get; set; }
        public Nullable<decimal> s_100_5 { get; set; }
        /// <summary>
        /// Codes 110 to 114 keep only suffixes 0, 3, 4 and 5, unlike 100 and 120, which carry all
        /// six. A loop over suffixes 0 to 5 therefore cannot assume every name exists.
        /// </summary>
        public Nullable<decimal> s_110_0 { get; set; }
        public Nullable<decimal> s_110_3 { get; set; }
        public Nullable<decimal> s_110_4 { get; set; }
        public Nullable<decimal> s_110_5 { get; set; }
        public Nullable<decimal> s_111_0 { get; set; }
        public Nullable<decimal> s_111_3 { get; set; }
        public Nullable<decimal> s_111_4 { get; set; }
        public Nullable<decimal> s_111_5 { get; set; }
        public Nullable<decimal> s_112_0 { get; set; }
        public Nullable<decimal> s_112_3 { get; set; }
        public Nullable<decimal> s_112_4 { get; set; }
        public Nullable<decimal> s_112_5 { get; set; }
        public Nullable<decimal> s_113_0 { get; set; }
        public Nullable<decimal> s_113_3 { get; set; }
        public Nullable<decimal> s_113_4 { get; set; }
        public Nullable<decimal> s_113_5 { get; set; }
        public Nullable<decimal> s_114_0 { get; set; }
        public Nullable<decimal> s_114_3 { get; set; }
        public Nullable<decimal> s_114_4 { get; set; }
        public Nullable<decimal> s_114_5 { get; set; }
        /// <summary>
        /// The 120 group again spans suffixes 0 to 5, while 121 directly below has only 0 and 1.
        /// </summary>
        public Nullable<decimal> s_120_0 { get; set; }
        public Nullable<decimal> s_120_1 { get; set; }
        public Nullable<decimal> s_120_2 { get; set; }
        public Nullable<decimal> s_120_3 { get; set; }
        public Nullable<decimal> s_120_4 { get; set; }
        public Nullable<decimal> s_120_5 { get; set; }
        public Nullable<decimal> s_121_0 { get; set; }
        public Nullable<decimal> s_121_1 { get; set; }
        /// <summary>
        /// Codes 130, 140 to 144 and 150 each use the full six-suffix layout 0 to 5, making them
        /// the largest uniform block in the class.
        /// </summary>
        public Nullable<decimal> s_130_0 { get; set; }
        public Nullable<decimal> s_130_1 { get; set; }
        public Nullable<decimal> s_130_2 { get; set; }
        public Nullable<decimal> s_130_3 { get; set; }
        public Nullable<decimal> s_130_4 { get; set; }
        public Nullable<decimal> s_130_5 { get; set; }
        public Nullable<decimal> s_140_0 { get; set; }
        public Nullable<decimal> s_140_1 { get; set; }
        public Nullable<decimal> s_140_2 { get; set; }
        public Nullable<decimal> s_140_3 { get; set; }
        public Nullable<decimal> s_140_4 { get; set; }
        public Nullable<decimal> s_140_5 { get; set; }
        public Nullable<decimal> s_141_0 { get; set; }
        public Nullable<decimal> s_141_1 { get; set; }
        public Nullable<decimal> s_141_2 { get; set; }
        public Nullable<decimal> s_141_3 { get; set; }
        public Nullable<decimal> s_141_4 { get; set; }
        public Nullable<decimal> s_141_5 { get; set; }
        public Nullable<decimal> s_142_0 { get; set; }
        public Nullable<decimal> s_142_1 { get; set; }
        public Nullable<decimal> s_142_2 { get; set; }
        public Nullable<decimal> s_142_3 { get; set; }
        public Nullable<decimal> s_142_4 { get; set; }
        public Nullable<decimal> s_142_5 { get; set; }
        public Nullable<decimal> s_143_0 { get; set; }
        public Nullable<decimal> s_143_1 { get; set; }
        public Nullable<decimal> s_143_2 { get; set; }
        public Nullable<decimal> s_143_3 { get; set; }
        public Nullable<decimal> s_143_4 { get; set; }
        public Nullable<decimal> s_143_5 { get; set; }
        public Nullable<decimal> s_144_0 { get; set; }
        public Nullable<decimal> s_144_1 { get; set; }
        public Nullable<decimal> s_144_2 { get; set; }
        public Nullable<decimal> s_144_3 { get; set; }
        public Nullable<decimal> s_144_4 { get; set; }
        public Nullable<decimal> s_144_5 { get; set; }
        public Nullable<decimal> s_150_0 { get; set; }
        public Nullable<decimal> s_150_1 { get; set; }
        public Nullable<decimal> s_150_2 { get; set; }
        public Nullable<decimal> s_150_3 { get; set; }
        public Nullable<decimal> s_150_4 { get; set; }
        public Nullable<decimal> s_150_5 { get; set; }
        /// <summary>
        /// ExistPart_2_2 opens the 2xx block. It is a nullable byte, not a bool, so it can be null
        /// or any of 256 values, and nothing here limits it to 0 or 1.
        /// </summary>
        public Nullable<byte> ExistPart_2_2 { get; set; }
        /// <summary>
        /// From here on, the 2xx and 3xx codes use suffixes 0 to 3 instead of 0 to 5.
        /// </summary>
        public Nullable<decimal> s_220_0 { get; set; }
        public Nullable<decimal> s_220_1 { get; set; }
        public Nullable<decimal> s_220_2 { get; set; }
        public Nullable<decimal> s_220_3 { get; set; }
        public Nullable<decimal> s_221_0 { get; set; }
        public Nullable<decimal> s_221_1 { get; set; }
        public Nullable<decimal> s_221_2 { get; set; }
        public Nullable<decimal> s_221_3 { get; set; }
        public Nullable<decimal> s_223_0 { get; set; }
        public Nullable<decimal> s_223_1 { get; set; }
        public Nullable<decimal> s_223_2 { get; set; }
        public Nullable<decimal> s_223_3 { get; set; }
        public Nullable<decimal> s_224_0 { get; set; }
        public Nullable<decimal> s_224_1 { get; set; }
        public Nullable<decimal> s_224_2 { get; set; }
        public Nullable<decimal> s_224_3 { get; set; }
        /// <summary>
        /// s_225 and s_235 are long rather than decimal, so they hold whole numbers only. Assigning
        /// a decimal needs an explicit cast, which truncates toward zero, so 2.7m becomes 2.
        /// </summary>
        public Nullable<long> s_225_0 { get; set; }
        public Nullable<long> s_225_1 { get; set; }
        public Nullable<long> s_225_2 { get; set; }
        public Nullable<long> s_225_3 { get; set; }
        /// <summary>
        /// ExistPart_2_3 mirrors ExistPart_2_2. Its 230 to 235 block repeats the 220 to 225 layout
        /// code for code, with the same decimal and long split.
        /// </summary>
        public Nullable<byte> ExistPart_2_3 { get; set; }
        public Nullable<decimal> s_230_0 { get; set; }
        public Nullable<decimal> s_230_1 { get; set; }
        public Nullable<decimal> s_230_2 { get; set; }
        public Nullable<decimal> s_230_3 { get; set; }
        public Nullable<decimal> s_231_0 { get; set; }
        public Nullable<decimal> s_231_1 { get; set; }
        public Nullable<decimal> s_231_2 { get; set; }
        public Nullable<decimal> s_231_3 { get; set; }
        public Nullable<decimal> s_233_0 { get; set; }
        public Nullable<decimal> s_233_1 { get; set; }
        public Nullable<decimal> s_233_2 { get; set; }
        public Nullable<decimal> s_233_3 { get; set; }
        public Nullable<decimal> s_234_0 { get; set; }
        public Nullable<decimal> s_234_1 { get; set; }
        public Nullable<decimal> s_234_2 { get; set; }
        public Nullable<decimal> s_234_3 { get; set; }
        /// <summary>
        /// s_235 is long like s_225, so totals that mix it with the decimal rows of this block need
        /// a conversion. long converts to decimal implicitly without loss.
        /// </summary>
        public Nullable<long> s_235_0 { get; set; }
        public Nullable<long> s_235_1 { get; set; }
        public Nullable<long> s_235_2 { get; set; }
        public Nullable<long> s_235_3 { get; set; }
        /// <summary>
        /// ExistPart_2_4 has no s_ properties between it and ExistPart_3_1, so only the byte itself
        /// is stored for it. ExistPart_4 below is the same.
        /// </summary>
        public Nullable<byte> ExistPart_2_4 { get; set; }
        public Nullable<byte> ExistPart_3_1 { get; set; }
        /// <summary>
        /// Every group from 321 to 332 is long, while 334 and 335 switch back to decimal.
        /// </summary>
        public Nullable<long> s_321_0 { get; set; }
        public Nullable<long> s_321_1 { get; set; }
        public Nullable<long> s_321_2 { get; set; }
        public Nullable<long> s_321_3 { get; set; }
        public Nullable<long> s_322_0 { get; set; }
        public Nullable<long> s_322_1 { get; set; }
        public Nullable<long> s_322_2 { get; set; }
        public Nullable<long> s_322_3 { get; set; }
        public Nullable<byte> ExistPart_3_2 { get; set; }
        public Nullable<long> s_331_0 { get; set; }
        public Nullable<long> s_331_1 { get; set; }
        public Nullable<long> s_331_2 { get; set; }
        public Nullable<long> s_331_3 { get; set; }
        public Nullable<long> s_332_0 { get; set; }
        public Nullable<long> s_332_1 { get; set; }
        public Nullable<long> s_332_2 { get; set; }
        public Nullable<long> s_332_3 { get; set; }
        public Nullable<decimal> s_334_0 { get; set; }
        public Nullable<decimal> s_334_1 { get; set; }
        public Nullable<decimal> s_334_2 { get; set; }
        public Nullable<decimal> s_334_3 { get; set; }
        public Nullable<decimal> s_335_0 { get; set; }
        public Nullable<decimal> s_335_1 { get; set; }
        public Nullable<decimal> s_335_2 { get; set; }
        public Nullable<decimal> s_335_3 { get; set; }
        /// <summary>
        /// Under ExistPart_3_3 the types are mixed: 341 and 342 are decimal and 344 is long. 345
        /// pairs a date in suffix 0 with a string in suffix 1, so here the suffix selects a type
        /// rather than a column of like values.
        /// </summary>
        public Nullable<byte> ExistPart_3_3 { get; set; }
        public Nullable<decimal> s_341_0 { get; set; }
        public Nullable<decimal> s_341_1 { get; set; }
        public Nullable<decimal> s_342_0 { get; set; }
        public Nullable<decimal> s_342_1 { get; set; }
        public Nullable<long> s_344_0 { get; set; }
        public Nullable<long> s_344_1 { get; set; }
        public Nullable<DateTime> s_345_0 { get; set; }
        public string s_345_1 { get; set; }
        /// <summary>
        /// s_351 repeats the date-plus-string pairing of s_345 under its own flag.
        /// </summary>
        public Nullable<byte> ExistPart_3_4 { get; set; }
        public Nullable<DateTime> s_351_0 { get; set; }
        public string s_351_1 { get; set; }
        /// <summary>
        /// The 36x group has only suffix 0, one value per code.
        /// </summary>
        public Nullable<byte> ExistPart_3_5 { get; set; }
        public Nullable<decimal> s_361_0 { get; set; }
        public Nullable<decimal> s_362_0 { get; set; }
        /// <summary>
        /// Under ExistPart_3_6, codes 371 to 374 take suffixes 0 and 1 only.
        /// </summary>
        public Nullable<byte> ExistPart_3_6 { get; set; }
        public Nullable<decimal> s_371_0 { get; set; }
        public Nullable<decimal> s_371_1 { get; set; }
        public Nullable<decimal> s_372_0 { get; set; }
        public Nullable<decimal> s_372_1 { get; set; }
        public Nullable<decimal> s_373_0 { get; set; }
        public Nullable<decimal> s_373_1 { get; set; }
        public Nullable<decimal> s_374_0 { get; set; }
        public Nullable<decimal> s_374_1 { get; set; }
        public Nullable<byte> ExistPart_4 { get; set; }
        public Nullable<byte> ExistPart_5 { get; set; }
        /// <summary>
        /// s_501 adds a third index: s_501_0_N are dates and s_501_1_N are strings, for N from 0 to
        /// 3. So s_501_0_2 and s_501_1_2 form a matching pair, and both sides must change together
        /// when an N is added or removed.
        /// </summary>
        public Nullable<DateTime> s_501_0_0 { get; set; }
        public Nullable<DateTime> s_501_0_1 { get; set; }
        public Nullable<DateTime> s_501_0_2 { get; set; }
        public Nullable<DateTime> s_501_0_3 { get; set; }
        public string s_501_1_0 { get; set; }
        public string s_501_1_1 { get; set; }
        public string s_501_1_2 { get; set; }
        public string s_501_1_3 { get; set; }
        /// <summary>
        /// ReducedRate is the only free-text field among the amounts. It needs no nullable wrapper
        /// because string is already a reference type, and an empty string and null remain
        /// different values.
        /// </summary>
        public string ReducedRate {get;set;}

        /// <summary>
        /// s_122 and s_123 follow ReducedRate rather than sitting with 120 and 121. 122 has
        /// suffixes 0 to 5 and 123 only 0 and 1, matching the 120/121 pattern.
        /// </summary>
        public Nullable<decimal> s_122_0 { get; set; }
        public Nullable<decimal> s_122_1 { get; set; }
        public Nullable<decimal> s_122_2 { get; set; }
        public Nullable<decimal> s_122_3 { get; set; }
        public Nullable<decimal> s_122_4 { get; set; }
        public Nullable<decimal> s_122_5 { get; set; }
        public Nullable<decimal> s_123_0 { get; set; }
        public Nullable<decimal> s_123_1 { get; set; }

        /// <summary>
        /// This navigation has no ForeignKey attribute, unlike the one in FormsOSS_2023_VED.
        /// Because it is virtual, lazy-loading proxies can override it when they are enabled.
        /// </summary>
        public virtual Insurer Insurer { get; set; }
    }
}
