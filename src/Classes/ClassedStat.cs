/*
 * Holds values that different parts of the program hand to each other through static storage.
 * Every class here except DSWEditFrmViewClass and GridClass is static, so each property or list
 * field exists once per application domain and keeps the last value written to it. A reader
 * therefore depends on some earlier caller having written the value first. Nothing here resets a
 * field, so a property that was never written reads as its type's default (0, false or null), and
 * a value left over from an earlier use stays visible. List fields are created when their class is
 * first touched and are shared by reference, and no access to them is synchronized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PU.Models;

namespace PU.Classes
{
    /// <summary>
    /// Each int here starts at 0 and each form reference starts at null until assigned.
    /// </summary>
    public static class ODV_Stat
    {
        /// <summary>
        /// These five int slots are independent. Setting INDEX does not change INDEX_Osn or
        /// INDEX_Lgot, and Number_Osn is not tied to Number_Lgot, so callers must keep related
        /// values in step themselves.
        /// </summary>
        public static int INDEX { get; set; }
        public static int Number_Osn { get; set; }
        public static int Number_Lgot { get; set; }
        public static int INDEX_Osn { get; set; }
        public static int INDEX_Lgot { get; set; }


        /// <summary>
        /// Each form slot is separate and starts null. A reader must check for null, because
        /// nothing here ensures that a value was stored before it is read.
        /// </summary>
        public static FormsODV_1_2017 ODV2017 { get; set; }
        public static FormsSZV_ISH_2017 ISH2017 { get; set; }
        public static FormsSZV_STAJ_2017 STAJ2017 { get; set; }
        public static FormsSZV_KORR_2017 KORR2017 { get; set; }
        /// <summary>
        /// TypeWindow is a free-form string, and no set of allowed values is defined for it. Code
        /// that compares against it must match the exact text the writer used, including case if it
        /// uses ordinal comparison.
        /// </summary>
        public static string TypeWindow { get; set; }
        public static FormsODV_1_4_2017 ODV14 { get; set; }
        public static FormsODV_1_5_2017 ODV15 { get; set; }


    }
    /// <summary>
    /// info has no initializer, unlike the list fields further down, so it reads null until a list
    /// is assigned. Calling Add before that assignment fails.
    /// </summary>
    public static class Global_Class
    {
        public static List<string> info { get; set; }
        public static FormsDSW_3 DSW3Data { get; set; }



    }
    /// <summary>
    /// The two strings are written separately. A reader can therefore see a new address paired with
    /// an old index if only one of them was updated.
    /// </summary>
    public static class AdressEditor_Stat
    {
        public static string address { get; set; }
        public static string index { get; set; }
    }
    /// <summary>
    /// Lgot is a public mutable field. Clearing it affects every other reader. Reassigning it
    /// leaves anyone who kept the old reference looking at a different list.
    /// </summary>
    public static class FormsStaj_Stat
    {
        public static List<FormsSZV_STAJ_2023_StajLgot> Lgot = new List<FormsSZV_STAJ_2023_StajLgot>();
    }
    /// <summary>
    /// OVED and ISV are unrelated lists. Any pairing of their entries by position or by ID has to
    /// be kept up by the callers.
    /// </summary>
    public static class FormsOSS_Stat
    {
        public static List<FormsOSS_2023_VED> OVED = new List<FormsOSS_2023_VED>();
        public static List<FormsOSS_2023_ISV> ISV = new List<FormsOSS_2023_ISV>();
    }
    /// <summary>
    /// DateBegin and DateEnd are non-nullable. Before they are written they hold default(DateTime),
    /// the minimum DateTime value, not null. Nothing enforces that DateBegin comes before DateEnd.
    /// </summary>
    public static class FormsSZV_STAJ_2023_StajOsn_static
    {
        public static long ID { get; set; }
        public static long? Number { get; set; }
        public static DateTime DateBegin { get; set; }
        public static DateTime DateEnd { get; set; }
    }

    /// <summary>
    /// ID and EFS_Data are stored separately, so ID matches the object in EFS_Data only if the
    /// writer set both.
    /// </summary>
    public static class EFS_Print_static
    {
        public static long ID { get; set; }
        public static FormsEFS_2023 EFS_Data { get; set; }
    }

    /// <summary>
    /// Only one record's values can be held at a time. Tarif and SKE are non-nullable and read as 0
    /// and false when unset, while every other numeric field reads null.
    /// </summary>
    public static class FormsOSS_2023_VED_static
    {
        public static long ID { get; set; }
		public static long FormsOSS_2023_ID { get; set; }
		public static string Name { get; set; }
		public static string OKWED { get; set; }
		public static string Department { get; set; }
		public static decimal Tarif { get; set; }
		public static decimal? Discount { get; set; }
		public static decimal? Raise { get; set; }
		public static bool SKE { get; set; }
		public static decimal? FromStart { get; set; }
		public static decimal? FromStartInv { get; set; }
		public static decimal? OnStart { get; set; }
		public static decimal? OnStartInv { get; set; }
		public static decimal? First { get; set; }
		public static decimal? FirstInv { get; set; }
		public static decimal? Second { get; set; }
		public static decimal? SecondInv { get; set; }
		public static decimal? Third { get; set; }
		public static decimal? ThirdInv { get; set; }
		public static decimal? IsFromStart { get; set; }
		public static decimal? IsOnStart { get; set; }
		public static decimal? IsFirst { get; set; }
		public static decimal? IsSecond { get; set; }
		public static decimal? IsThird { get; set; }
    }

    /// <summary>
    /// As with the VED holder, this keeps one record at a time. Here every numeric field except ID
    /// and FormsOSS_2023_ID is nullable, including Tarif. Arithmetic on them yields null if any
    /// operand is null, by C# lifted operators; for example, RabAll + RabInv is null when RabInv is
    /// unset.
    /// </summary>
    public static class FormsOSS_2023_ISV_static
    {
        public static long ID { get; set; }
		public static long FormsOSS_2023_ID { get; set; }
		public static string RegNum { get; set; }
		public static string INN { get; set; }
		public static string KPP { get; set; }
		public static string OKWED { get; set; }
		public static int? RabAll { get; set; }
		public static int? RabInv { get; set; }
		public static decimal? FromStartRab { get; set; }
		public static decimal? FromStartInv { get; set; }
		public static decimal? FirstRab { get; set; }
		public static decimal? FirstInv { get; set; }
		public static decimal? SecondRab { get; set; }
		public static decimal? SecondInv { get; set; }
		public static decimal? ThirdRab { get; set; }
		public static decimal? ThirdInv { get; set; }
		public static decimal? Tarif { get; set; }
		public static decimal? Discount { get; set; }
		public static decimal? Raise { get; set; }
    }

        /// <summary>
        /// Code and Count describe a single entry. Count is decimal rather than int, so a
        /// fractional value is kept as given.
        /// </summary>
        public static class FormsZP_Razd_1_ZP_schr_Static
    {
        public static long ID { get; set; }
		public static long FormsZP_Razd_1_ZP_ID { get; set; }
		public static string Code { get; set; }
		public static decimal Count { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey("FormsZP_Razd_1_ZP_ID")]
		public static FormsZP_Razd_1_ZP FormsZP_Razd_1_ZP { get; set; }
    }
    /// <summary>
    /// These five lists are independent. Nothing ties an item in souzList, zvanList, schrList or
    /// vipList to its parent in ZP, so removing a parent does not remove its children from the
    /// other lists.
    /// </summary>
    public static class FormsZP_Razd_1_ZP_Stat
    {
        public static List<FormsZP_Razd_1_ZP> ZP = new List<FormsZP_Razd_1_ZP>();
        public static List<FormsZP_Razd_1_ZP_souz> souzList = new List<FormsZP_Razd_1_ZP_souz>();
        public static List<FormsZP_Razd_1_ZP_zvan> zvanList = new List<FormsZP_Razd_1_ZP_zvan>();
        public static List<FormsZP_Razd_1_ZP_schr> schrList = new List<FormsZP_Razd_1_ZP_schr>();
        public static List<FormsZP_Razd_1_ZP_vipl> vipList = new List<FormsZP_Razd_1_ZP_vipl>();
    }
    /// <summary>
    /// This class has the same member set as FormsZP_Razd_1_ZP_Model below, but the two are
    /// distinct classes with distinct storage. A write to one is never seen through the other.
    /// </summary>
    public static class FormsZP_Razd_1_ZP_Static
    {
        public static long ID { get; set; }
        public static long FormsZP_Razd_1_Staff_ID { get; set; }
        public static long? DepartmentID { get; set; }
        public static long? PostID { get; set; }
        public static long? CategoryID { get; set; }
        public static long? VredID { get; set; }
        /// <summary>
        /// The byte? fields accept 0 to 255 or null. An unchecked cast of a larger int wraps
        /// around; for example, 300 is stored as 44, which is 300 minus 256.
        /// </summary>
        public static byte? Deal_Type { get; set; }
        public static byte? Deal_Time { get; set; }
        public static long? KY { get; set; }
        public static byte? Level { get; set; }
        public static byte? Attestat { get; set; }
        public static decimal? StatEd { get; set; }
        public static byte? SysOplat { get; set; }
        public static decimal? RabNorm { get; set; }
        public static decimal? RabFakt { get; set; }

        [ForeignKey("FormsZP_Razd_1_Staff_ID")]
        public static FormsZP_Razd_1_Staff FormsZP_Razd_1_Staff { get; set; }

        [ForeignKey("DepartmentID")]
        public static Department Department { get; set; }

        [ForeignKey("PostID")]
        public static DictionaryPost DictionaryPost { get; set; }

        [ForeignKey("CategoryID")]
        public static DictionaryCategory DictionaryCategory { get; set; }

        [ForeignKey("VredID")]
        public static SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }

        [ForeignKey("KY")]
        public static DictionaryKY DictionaryKY { get; set; }


        /// <summary>
        /// All four collection properties start null and have no initializer. Each must be assigned
        /// before calling Add on it or enumerating it.
        /// </summary>
        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_zvan> FormsZP_Razd_1_ZP_zvan { get; set; }

        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_vipl> FormsZP_Razd_1_ZP_vipl { get; set; }

        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_souz> FormsZP_Razd_1_ZP_souz { get; set; }

        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_schr> FormsZP_Razd_1_ZP_schr { get; set; }
    }

    /// <summary>
    /// ViplataID, Sum and Fixed are non-nullable. An unset value reads as 0 and cannot be told
    /// apart from a stored zero.
    /// </summary>
    public static class FormsZP_Razd_1_ZP_vipl_Static
    {
        public static long ID { get; set; }
        public static long FormsZP_Razd_1_ZP_ID { get; set; }
        public static long ViplataID { get; set; }
        public static decimal Sum { get; set; }
        public static decimal Fixed { get; set; }

		[ForeignKey("FormsZP_Razd_1_ZP_ID")]
		public static FormsZP_Razd_1_ZP FormsZP_Razd_1_ZP { get; set; }

		[ForeignKey("ViplataID")]
		public static DictionaryViplati DictionaryViplati { get; set; }
    }

        /// <summary>
        /// Num is a byte, so it is limited to 0 to 255.
        /// </summary>
        public static class FormsZP_Razd_1_ZP_souz_static
    {
        public static long ID { get; set; }
		public static long FormsZP_Razd_1_ZP_ID { get; set; }
		public static string Code { get; set; }
		public static byte Num { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey("FormsZP_Razd_1_ZP_ID")]
		public static FormsZP_Razd_1_ZP FormsZP_Razd_1_ZP { get; set; }
    }

    /// <summary>
    /// FormsStaff is a public field rather than a property, so any caller can replace the whole
    /// list.
    /// </summary>
    public static class FormsZP_Razd_1_Staff_Stat
    {
        public static List<FormsZP_Razd_1_Staff> FormsStaff = new List<FormsZP_Razd_1_Staff>();
    }

    
    /// <summary>
    /// FormsZP holds the same item type as FormsZP_Razd_1_ZP_Stat.ZP, but it is a separate list.
    /// Filling one leaves the other unchanged.
    /// </summary>
    public static class FormsZP_Razd_1_ZP_ModelFrmView
    {
        public static List<FormsZP_Razd_1_ZP> FormsZP = new List<FormsZP_Razd_1_ZP>();
    }


    public static class FormsZP_Razd_1_ZP_Model
    {
        public static long ID { get; set; }

        public static long FormsZP_Razd_1_Staff_ID { get; set; }

        public static long? DepartmentID { get; set; }

        public static long? PostID { get; set; }

        public static long? CategoryID { get; set; }

        public static long? VredID { get; set; }

        public static byte? Deal_Type { get; set; }

        public static byte? Deal_Time { get; set; }

        public static long? KY { get; set; }

        public static byte? Level { get; set; }

        public static byte? Attestat { get; set; }

        public static decimal? StatEd { get; set; }

        public static byte? SysOplat { get; set; }

        public static decimal? RabNorm { get; set; }

        /// <summary>
        /// RabNorm and RabFakt are nullable decimals. Any expression combining them is null if
        /// either one is null. Dividing by a RabNorm of 0 throws DivideByZeroException, because
        /// decimal division does not produce infinity.
        /// </summary>
        public static decimal? RabFakt { get; set; }



        [ForeignKey("FormsZP_Razd_1_Staff_ID")]
        public static FormsZP_Razd_1_Staff FormsZP_Razd_1_Staff { get; set; }

        [ForeignKey("DepartmentID")]
        public static Department Department { get; set; }

        [ForeignKey("PostID")]
        public static DictionaryPost DictionaryPost { get; set; }

        [ForeignKey("CategoryID")]
        public static DictionaryCategory DictionaryCategory { get; set; }

        [ForeignKey("VredID")]
        public static SpecOcenkaUslTruda SpecOcenkaUslTruda { get; set; }

        [ForeignKey("KY")]
        public static DictionaryKY DictionaryKY { get; set; }


        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_zvan> FormsZP_Razd_1_ZP_zvan { get; set; }

        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_vipl> FormsZP_Razd_1_ZP_vipl { get; set; }

        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_souz> FormsZP_Razd_1_ZP_souz { get; set; }

        public static System.Collections.Generic.ICollection<FormsZP_Razd_1_ZP_schr> FormsZP_Razd_1_ZP_schr { get; set; }
    }
    /// <summary>
    /// DSW_Staff is created once and shared. Adding the same object twice stores it twice, since
    /// List&lt;T&gt; allows duplicates.
    /// </summary>
    public static class FormsDNP_DSW_STAT
    {
        public static List<FormsDSW_2023_Staff> DSW_Staff = new List<FormsDSW_2023_Staff>();
    }
    /// <summary>
    /// Event is a public field that starts empty, and callers can replace it or change it in place.
    /// </summary>
    public static class FormsDNP_SZV_STAT
    {
        public static List<FormsSZV_TD_2020_Staff_Events> Event = new List<FormsSZV_TD_2020_Staff_Events>();
    }
    /// <summary>
    /// FormsDNP starts as an empty list and holds its items in insertion order.
    /// </summary>
    public static class FormsDNP_2023_OSN_StatFrmView
    {
        public static List<FormsDNP_2023_OSN> FormsDNP = new List<FormsDNP_2023_OSN>();
    }
    /// <summary>
    /// This class has the same three string slots as OUTFrmView further down, but its storage is
    /// separate. A value written here is not visible through OUTFrmView.
    /// </summary>
    public static class OUTFrmViewModelClass
    {
        public static string CodePosition { get; set; }
        public static string OsobUslTrudaCode { get; set; }
        public static string UslDosrNazn { get; set; }
    }

        /// <summary>
        /// StaffCountShtat is decimal while StaffCountFakt is long. Comparing them converts the
        /// long to decimal implicitly; for example, a StaffCountShtat of 3.5 compares greater than
        /// a StaffCountFakt of 3.
        /// </summary>
        public static class FormsDNP_2023_OSN_Stat
    {

        public static long ID { get; set; }
		public static long FormsDNP_2023_ID { get; set; }
		public static string Department { get; set; }
		public static string Profession { get; set; }
		public static decimal StaffCountShtat { get; set; }
		public static long StaffCountFakt { get; set; }
		public static string VidRabotFakt { get; set; }
		public static string DocsName { get; set; }

		/// <summary>
		/// FormsDNP_2023_OUT starts null and needs a collection assigned before it is used.
		/// </summary>
		public static System.Collections.Generic.ICollection<FormsDNP_2023_OUT> FormsDNP_2023_OUT { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey("FormsDNP_2023_ID")]
		public static FormsDNP_2023 FormsDNP_2023 { get; set; }
    }

    /// <summary>
    /// GridDSW holds instances of the row class below, so each row keeps its own values while the
    /// list itself is shared.
    /// </summary>
    public static class DSWEditFrmView
    {
        public static List<DSWEditFrmViewClass> GridDSW = new List<DSWEditFrmViewClass>();
    }

    /// <summary>
    /// Because this is an instance class, each row carries its own values. LastName, FirstName,
    /// MiddleName and FIO are separate properties, and nothing keeps FIO consistent with the three
    /// name parts.
    /// </summary>
    public class DSWEditFrmViewClass
    {

        /// <summary>
        /// CheckIT is false for every newly created row.
        /// </summary>
        public bool CheckIT { get; set; }
        public long? ID { get; set; }

        public string Snils { get; set; }

        public long? TabelNumber { get; set; }

        public string INN { get; set; }

        public string LastName { get; set; }

        public string FIO { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string Sex { get; set; }

        /// <summary>
        /// Dismissed and DismissedText are not linked, so changing one does not update the other.
        /// </summary>
        public byte? Dismissed { get; set; }

        public string DismissedText { get; set; }

        /// <summary>
        /// Adding these with + gives null as soon as one row's value is null. Enumerable.Sum over
        /// decimal? skips null values instead.
        /// </summary>
        public decimal? SumSotr { get; set; }

        public decimal? SumStrax { get; set; }
    }

    /// <summary>
    /// OsnID is a string here, while other holders use long IDs, so it must be converted before
    /// matching. GridList is shared in the same way as the other list fields.
    /// </summary>
    public static class OsnFrmView
    {
        public static string StrukturaText { get; set; }
        public static string OsnID { get; set; }
        public static int RabShtat { get; set; }
        public static int RabFakt { get; set; }
        public static string XarakRabFakt { get; set; }
        public static string NameRab { get; set; }
        public static List<GridClass> GridList = new List<GridClass>();
    }

    /// <summary>
    /// GridClass is an instance class, so each grid row owns its two strings.
    /// </summary>
    public class GridClass
    {
        public string CodeTrud { get; set; }

        public string CodeList { get; set; }
    }


    /// <summary>
    /// OUTFrmView stores its values separately from OUTFrmViewModelClass, even though the member
    /// names are the same.
    /// </summary>
    public static class OUTFrmView
    {
        public static string CodePosition { get; set; }
        public static string OsobUslTrudaCode { get; set; }
        public static string UslDosrNazn { get; set; }
    }

    /// <summary>
    /// All of these are non-nullable longs, so an unset field reads 0. A reader cannot tell an
    /// unset value from a stored 0.
    /// </summary>
    public static class Zp_EDit_ID
    {
        public static long DepartmentsFrm { get; set; }

        public static long Diction2 { get; set; }

        public static long Diction { get; set; }
        public static long CategoryID { get; set; }
        public static long DictionaryZvUchID { get; set; }
        public static long DictionaryKYID { get; set; }
        public static long SpecOcenkaUslTrudaID { get; set; }

    }
    /// <summary>
    /// Both values start at 0 and are independent of each other.
    /// </summary>
    public static class SpecUlovModel
    {
        public static long SelectedSpechID { get; set; }
        public static long SelectedInd { get; set; }
    }

    /// <summary>
    /// Grid_ID and Numeric start at 0 and are not checked against each other.
    /// </summary>
    public static class SpecChasModel
    {
        public static long Grid_ID { get; set; }
        public static long Numeric { get; set; }
    }

    /// <summary>
    /// FiksChast and Summa are long, unlike the decimal Sum and Fixed of
    /// FormsZP_Razd_1_ZP_vipl_Static. Copying those decimals here needs an explicit cast, which
    /// drops the fraction; for example, 1250.75 becomes 1250. total is kept as a string.
    /// </summary>
    public static class ZpViplatiModel
    {
        public static long VidID { get; set; }
        public static long FiksChast { get; set; }
        public static long Summa { get; set; }

        public static string total { get; set; }
    }

    /// <summary>
    /// ITEM1 through ITEM6 are untyped string slots, and nothing here fixes what each one holds.
    /// Readers and writers must agree on the slot order.
    /// </summary>
    public static class DictionariesModel
    {
        public static long ID { get; set; }
        public static string ITEM1 { get; set; }
        public static string ITEM2 { get; set; }
        public static string ITEM3 { get; set; }
        public static string ITEM4 { get; set; }
        public static string ITEM5 { get; set; }
        public static string ITEM6 { get; set; }
    }

    /// <summary>
    /// Birth, Date1 and Date2 are nullable, unlike the DateTime fields of
    /// FormsSZV_STAJ_2023_StajOsn_static, so null here means the date was not set.
    /// </summary>
    public static class zP_Staff_EditModel
    {
        public static long ID { get; set; }

        public static string Fam { get; set; }

        public static string Name { get; set; }

        public static string Otch { get; set; }

        public static string snils { get; set; }

        public static DateTime? Birth { get; set; }

        public static DateTime? Date1 { get; set; }

        public static DateTime? Date2 { get; set; }
    }

    /// <summary>
    /// Apart from ID, FormsSZV_STAJ_2023_StajOsn_ID and the WorkplaceNumber string, every field is
    /// nullable. Only those two longs read as 0 when unset.
    /// </summary>
    public static class FormsSZV_STAJ_2023_StajLgotModel
    {
        public static long ID { get; set; }
		public static long FormsSZV_STAJ_2023_StajOsn_ID { get; set; }

		public static long? Number { get; set; }
		public static long? TerrUslID { get; set; }
		public static decimal? TerrUslKoef { get; set; }
		public static decimal? TerrUslStavka { get; set; }
		public static long? IschislStrahStajOsnID { get; set; }
		public static long? Osn1Param { get; set; }
		public static long? Osn2Param { get; set; }
		public static long? IschislStrahStajDopID { get; set; }
		public static long? OsobUslTrudaID { get; set; }
		public static long? KodVred_OsnID { get; set; }
		public static long? KodVred_DopID { get; set; }
		public static long? UslDosrNaznID { get; set; }
		public static long? UslDosrNazn1Param { get; set; }
		public static long? UslDosrNazn2Param { get; set; }
		public static decimal? UslDosrNaznStavka { get; set; }
		public static string WorkplaceNumber { get; set; }
		public static long? SpecOcenkaUslTrudaID { get; set; }
    }

    public static class StajOsnFrmViewModelModel
    {
        public static long Number { get; set; }

        public static DateTime? DateBegin { get; set; }

        public static DateTime? DateEnd { get; set; }

        /// <summary>
        /// ExistingPeriods has no initializer and reads null until a list is assigned.
        /// </summary>
        public static List<FormsSZV_STAJ_2023_StajOsn> ExistingPeriods { get; set; }

        /// <summary>
        /// The initializer runs when the class is first used. The value -1 lies outside any valid
        /// list index, so it cannot match a real row until it is set.
        /// </summary>
        public static int EditIndex { get; set; } = -1;
    }



    /// <summary>
    /// This holds both the request (header, text and button kind) and the reply (Choise and
    /// Canceled). The reply flags are not reset here, so after a second dialog a reader sees the
    /// earlier answer unless both flags were overwritten.
    /// </summary>
    public static class MessageOptions
    {
        public static string TextHeader { get; set; }
        public static string TextMain { get; set;}
        public static string TypeOfButton { get; set; }
        public static bool Choise { get; set; }
        public static bool Canceled { get; set; }
    }

    /// <summary>
    /// ZpYear is a short and ZpMonth is a byte. A month outside 1 to 12 is not rejected here.
    /// </summary>
    public static class FormsOptions
    {
        public static string Action { get; set; }
        public static string TypeTD { get; set; }
        public static int RowIndex { get; set; }
        public static int TableNumber { get; set; }
        public static long FormsInsID { get; set; }
        public static string DictionarieAction { get; set; }
        public static Guid GuID { get; set; }
        /// <summary>
        /// efsID, StaffID, ID and FormsInsID are independent slots, and setting one does not change
        /// the others.
        /// </summary>
        public static long efsID { get; set; }
        public static long StaffID { get; set; }
        public static long ID { get; set; }
        public static string IDbyName { get; set; }
        public static bool isSaveBtn { get; set; }
        public static bool isNew { get; set; }
        public static bool isControl { get; set; }
        public static bool copyEfs { get; set; }
        public static short ZpYear { get; set; }
        public static byte ZpMonth { get; set; }
        public static DateTime? LastDate { get; set; }
        public static DateTime? DateBegin { get; set; }
    }

        /// <summary>
        /// This holds a single event record. DateOfEvent is non-nullable, while DateFrom, DateTo,
        /// AnnuleDate, OsnDate1 and OsnDate2 are nullable.
        /// </summary>
        public static class FormsSZV_TD_2020_Staff_EventsEFS
    {
        public static long ID { get; set; }
		public static long FormsSZV_TD_2020_Staff_ID { get; set; }
		public static Guid UUID { get; set; }
		public static long TypesOfEvents_ID { get; set; }
		public static DateTime DateOfEvent { get; set; }
		public static string Sovmestitel { get; set; }
		public static string Svedenia { get; set; }
		public static string Dolgn { get; set; }
		public static string Department { get; set; }
		public static string Statya { get; set; }
		public static string Punkt { get; set; }
		public static string OsnUvolName { get; set; }
		public static string OsnUvolStartya { get; set; }
		public static string OsnUvolChyast { get; set; }
		public static string OsnUvolPunkt { get; set; }
		public static string OsnUvolPodPunkt { get; set; }
		public static string OsnUvolParagraph { get; set; }
		public static string Prichina { get; set; }
		public static DateTime? DateFrom { get; set; }
		public static string OsnName1 { get; set; }
		public static DateTime? OsnDate1 { get; set; }
		public static string OsnNum1 { get; set; }
		public static string OsnSer1 { get; set; }
		public static string OsnName2 { get; set; }
		public static DateTime? OsnDate2 { get; set; }
		public static string OsnNum2 { get; set; }
		public static string OsnSer2 { get; set; }
		public static DateTime? DateTo { get; set; }
		/// <summary>
		/// Annuled has three states, and null stays distinct from false. Testing Annuled == true
		/// treats null the same as false.
		/// </summary>
		public static bool? Annuled { get; set; }
		public static DateTime? AnnuleDate { get; set; }
		public static string VydPoruchRaboty { get; set; }
		public static string KodVypFunc { get; set; }
		public static string NorthRegion { get; set; }
		public static string KodVypFuncOKZ { get; set; }
		public static long? PrichinaID { get; set; }
		public static long? GPHID { get; set; }
		public static string RegNum1 { get; set; }
		public static string RegNum2 { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey("FormsSZV_TD_2020_Staff_ID")]
		public static FormsSZV_TD_2020_Staff FormsSZV_TD_2020_Staff { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey("PrichinaID")]
		public static DictionaryReasonFired DictionaryReasonFired { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey("GPHID")]
		public static DictionaryGPH DictionaryGPH { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey("TypesOfEvents_ID ")]
		public static FormsSZV_TD_2020_TypesOfEvents FormsSZV_TD_2020_TypesOfEvents { get; set; }
    }

    /// <summary>
    /// TransportDictID starts as an empty dictionary. Reading a missing key through the indexer
    /// throws KeyNotFoundException, so use TryGetValue. Add with an existing key throws
    /// ArgumentException.
    /// </summary>
    public static class Transport
    {
        public static long ID { get; set; }
        /// <summary>
        /// TrasnportID is an int while ID is a long. The two are stored separately.
        /// </summary>
        public static int TrasnportID { get; set; }
        public static string NameID { get; set; }

        public static Dictionary<string, List<long>> TransportDictID { get; set; } = new Dictionary<string, List<long>>();
    }

    /// <summary>
    /// HaveAccess has three states. A check written as HaveAccess == true treats null the same as
    /// false, while HaveAccess != false lets null through.
    /// </summary>
    public static class NameOfUser
    {
        public static string Name { get; set; }
        public static bool? HaveAccess { get; set; }
    }
}
