/*
 * Flattens an Insurer record into display-ready values for grids and drop-down lists. The
 * constructor copies or formats each field once, turning a missing org-type lookup and null boss
 * texts into empty strings. The computed Name and DropDownName then build captions from the copied
 * values on every read. The separate name parts stay private, so only their combined form is
 * public.
 */
using System.ComponentModel;
using PU.Classes;

namespace PU.Models.ModelView
{
    public class InsurerViewModel
    {
        public InsurerViewModel(Insurer insurer)
        {
            ID = insurer.ID;
            // RegNum is stored in the form Utils.ParseRegNum returns, not as raw insurer text;
            // DropDownName tests that result for emptiness.
            RegNum = Utils.ParseRegNum(insurer.RegNum);
            TypePayer = insurer.TypePayer;
            NameShort = insurer.NameShort;
            LastName = insurer.LastName;
            FirstName = insurer.FirstName;
            MiddleName = insurer.MiddleName;
            INN = insurer.INN;
            KPP = insurer.KPP;
            // Combines code and name with " - ", so a lookup with Code "1" and Name "X" shows as
            // "1 - X"; a missing lookup gives "".
            OrgType = insurer.DictionaryOrgType != null ? insurer.DictionaryOrgType.Code + " - " + insurer.DictionaryOrgType.Name : "";
            TOSP = insurer.TOSP;
            OID = insurer.OID;
            // Null boss post and name become "", so bound cells never receive null.
            Dolgn = insurer.BossDolgn != null ? insurer.BossDolgn : "";
            DolgnFIO = insurer.BossFIO != null ? insurer.BossFIO : "";
        }

        public string DropDownName
        {
            // With RegNum "R" this reads "Страхователь: [R] " followed by Name; with a null or
            // empty RegNum the prefix is followed directly by Name.
            get { return $"Страхователь{(string.IsNullOrEmpty(RegNum) ? "" : $": [{RegNum}] ")}{Name}"; }
        }

        [DisplayName("Наименование")]
        public string Name
        {
            get
            {
                // Only TypePayer exactly 0 selects NameShort; any other value, including null,
                // joins the three name parts with single spaces.
                return TypePayer == 0
                    ? NameShort
                    : (LastName + ' ' + FirstName + ' ' + MiddleName);
            }
        }
        public long ID { get; set; }

        [DisplayName("Рег.№ в ПФР")]
        public string RegNum { get; set; }

        /// <summary>
        /// Private, so they stay out of the public property set that grid binding sees; they feed
        /// only Name.
        /// </summary>
        private byte? TypePayer { get; set; }
        private string NameShort { get; set; }
        private string LastName { get; set; }
        private string FirstName { get; set; }
        private string MiddleName { get; set; }

        [DisplayName("ИНН")]
        public string INN { get; set; }

        [DisplayName("КПП")]
        public string KPP { get; set; }

        [DisplayName("Тип организации")]
        public string OrgType { get; set; }

        [DisplayName("Код ТОСП")]
        public string TOSP { get; set; }

        [DisplayName("OID")]
        public string OID { get; set; }

        [DisplayName("Должность руководителя")]
        public string Dolgn { get; set; }

        [DisplayName("ФИО руководителя")]
        public string DolgnFIO { get; set; }

    }
}
