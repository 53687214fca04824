/*
 * Edits a postal address in a dialog window. It reads the current value from the static
 * AdressEditor_Stat store and writes the result back there on save. Two input modes exist. When
 * ByUser is true the parts come from free-text fields; otherwise they come from cascading
 * selections of region, raion, city, street type, street and house, where each setter queries db
 * and refills the next list. The constructor adds the single country and the save command, parses
 * any stored address into the text fields, then loads the region list. The cascading setters share
 * the second_code prefix, so the order of selections decides what later queries match.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Text.RegularExpressions;
using PU.Classes;
using static System.Net.Mime.MediaTypeNames;

namespace PU.ViewModels
{
    /// <summary>
    /// Holds both the entered address parts and the lookup lists. Results leave through
    /// AdressEditor_Stat, the address and index properties, and by closing _mainWindow.
    /// </summary>
    public class AddressEditorViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region Поля и Properties

        /// <summary>
        /// Created in the constructor and used only by validation to report a malformed index.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Parent for the message box, and the window that savebtn_click closes after storing the
        /// result.
        /// </summary>
        private Avalonia.Controls.Window? _mainWindow;

        /// <summary>
        /// Query source for the KLADR, STREET and DOMA tables. Every lookup below runs
        /// synchronously through it with ToList, inside the constructor or a property setter.
        /// </summary>
        pukladr db = new pukladr();
        /// <summary>
        /// Index is the bound input that validation checks. The lower-case index and address are
        /// written only by savebtn_click, as copies of the saved result.
        /// </summary>
        string _Index;
        string _address;
        string _index;
        public string Index { get { return _Index; } set { _Index = value; OnPropertyChanged("Index"); } }
        public string address { get { return _address; } set { _address = value; OnPropertyChanged("address"); } }
        public string index { get { return _index; } set { _index = value; OnPropertyChanged("index"); } }
        /// <summary>
        /// Abbreviations paired with each name part. Dom_short, Kvart_short and Korp_short start
        /// with defaults, but parsing a stored address of at least 17 fields overwrites every one
        /// of them, even with empty values.
        /// </summary>
        string _Region_short = "";
        string _Raion_short = "";
        string _City_short = "";
        string _Dom_short = "Д";
        public string Region_short { get { return _Region_short; } set { _Region_short = value; OnPropertyChanged("Region_short"); } }
        public string Raion_short { get { return _Raion_short; } set { _Raion_short = value; OnPropertyChanged("Raion_short"); } }
        public string City_short { get { return _City_short; } set { _City_short = value; OnPropertyChanged("City_short"); } }
        public string Dom_short { get { return _Dom_short; } set { _Dom_short = value; OnPropertyChanged("Dom_short"); } }

        bool _ByUser;
        /// <summary>
        /// Keeps isUser equal to ByUser and isUserNo as its opposite, so the two input sets can be
        /// bound to opposite flags.
        /// </summary>
        public bool ByUser
        {
            get { return _ByUser; }
            set
            {
                _ByUser = value; OnPropertyChanged(nameof(ByUser));

                if (ByUser == true)
                {
                    isUser = true;
                    isUserNo = false;
                }
                if (ByUser == false)
                {
                    isUser = false;
                    isUserNo = true;
                }
            }
        }

        /// <summary>
        /// Gets a single РОССИЯ entry from the constructor, so LoadExistingAddress can only match
        /// that country name.
        /// </summary>
        ObservableCollection<Countrylist> _CountryItems = new ObservableCollection<Countrylist>();
        public ObservableCollection<Countrylist> CountryItems { get { return _CountryItems; } set { _CountryItems = value; OnPropertyChanged("CountryItems"); } }

        Countrylist _Country;
        public Countrylist Country { get { return _Country; } set { _Country = value; OnPropertyChanged("Country"); } }

        string _Kvart_short = "КВ";
        public string Kvart_short { get { return _Kvart_short; } set { _Kvart_short = value; OnPropertyChanged("Kvart_short"); } }
        string _Korp_short = "КОРП";
        public string Korp_short { get { return _Korp_short; } set { _Korp_short = value; OnPropertyChanged("Korp_short"); } }
        string _Korp = "";
        public string Korp { get { return _Korp; } set { _Korp = value; OnPropertyChanged("Korp"); } }
        string _Kvart = "";
        public string Kvart { get { return _Kvart; } set { _Kvart = value; OnPropertyChanged("Kvart"); } }
        string _Dom = "";
        public string Dom { get { return _Dom; } set { _Dom = value; OnPropertyChanged("Dom"); } }
        string _Region1 = "";
        public string Region1 { get { return _Region1; } set { _Region1 = value; OnPropertyChanged("Region1"); } }
        string _Raion1 = "";
        public string Raion1 { get { return _Raion1; } set { _Raion1 = value; OnPropertyChanged("Raion1"); } }
        string _City1 = "";
        public string City1 { get { return _City1; } set { _City1 = value; OnPropertyChanged("City1"); } }
        string _Street1 = "";
        public string Street1 { get { return _Street1; } set { _Street1 = value; OnPropertyChanged("Street1"); } }
        string _NumberHouse1 = "";
        public string NumberHouse1 { get { return _NumberHouse1; } set { _NumberHouse1 = value; OnPropertyChanged("NumberHouse1"); } }
        string _TypeStreet1 = "";
        public string TypeStreet1 { get { return _TypeStreet1; } set { _TypeStreet1 = value; OnPropertyChanged("TypeStreet1"); } }


        bool _isUser;
        public bool isUser { get { return _isUser; } set { _isUser = value; OnPropertyChanged("isUser"); } }
        /// <summary>
        /// isUserNo starts true and isUser false, matching ByUser's default of false before its
        /// setter ever runs.
        /// </summary>
        bool _isUserNo = true;
        public bool isUserNo { get { return _isUserNo; } set { _isUserNo = value; OnPropertyChanged("isUserNo"); } }


        #endregion

        #region Методы
        /// <summary>
        /// An empty Index, or one of exactly six underscores, passes unchecked. Any other value
        /// must be exactly six digit characters; otherwise a message box is shown and false is
        /// returned, which makes savebtn_click do nothing. For example, "12345" and "12a456" fail
        /// and "123456" passes.
        /// </summary>
        private bool validation()
        {
            bool isValid = true;

            //проверки на заполненость
            if (!string.IsNullOrEmpty(Index) && Index != "______")
            {
                if (!Regex.IsMatch(Index, @"^\d{6}$"))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", $"Поле индекс должно содержать 6 цифр!",
                        "Ok");
                    isValid = false;
                }
            }

            return isValid;
        }
        #endregion


        /// <summary>
        /// Парсинг address из Classes.AdressEditor_Stat при открытии редактора (ByUser режим).
        /// </summary>
        private void LoadExistingAddress()
        {
            // A stored index is applied first, so the value in p[1] is used only when the store
            // has none.
            if (!string.IsNullOrWhiteSpace(AdressEditor_Stat.index))
                Index = AdressEditor_Stat.index;

            // This local shadows the address property and holds the static store's value.
            var address = AdressEditor_Stat.address;
            if (string.IsNullOrEmpty(address)) return;

            // Fields are split on commas only, so each part must be comma-free to keep its
            // position.
            var p = address.Split(',').ToList();
            // BuildAddressString writes 17 fields. Inserting one empty postcode field after the
            // country makes street type through flat land on p[10]..p[17], the same as in an
            // 18-field string.
            if (p.Count == 17)
            {
                p.Insert(1, "");
            }
            // After the insert, only strings that had fewer than 17 fields land here. They switch
            // to manual mode and leave every text field unchanged. Strings with more than 18
            // fields are parsed, and the extra fields are ignored.
            if (p.Count < 18)
            {
                ByUser = true;
                return;
            }

            // По умолчанию — режим ручного редактора (ByUser=true, Combobox'ы скрыты).
            ByUser = true;

            // Country
            var cntr = string.IsNullOrEmpty(p[0]) ? "РОССИЯ" : p[0];
            // An empty first field defaults to РОССИЯ. A name not found in CountryItems leaves
            // Country as the constructor set it.
            var foundCountry = CountryItems.FirstOrDefault(x => x.Name == cntr);
            if (foundCountry != null) Country = foundCountry;

            // Heading (index) stored at p[1] — fill standalone Index textbox
            if (string.IsNullOrWhiteSpace(Index)) Index = p[1];

            // Всегда заполняем textbox'ы — показываются в ByUser режиме.
            Region_short  = p[2];
            // p[8] and p[9] are skipped because BuildAddressString always leaves them empty.
            // Example: the 17-field "X,A,B,C,D,E,F,,,G,H,Д,1,КОРП,2,КВ,3" gains an empty p[1], so
            // Region_short is A, Region1 is B, TypeStreet1 is G, Street1 is H and Kvart is 3.
            // Because the inserted p[1] is empty, Index stays blank when the store has no index.
            Region1       = p[3];
            Raion_short   = p[4];
            Raion1        = p[5];
            City_short    = p[6];
            City1         = p[7];
            TypeStreet1   = p[10];
            Street1       = p[11];
            Dom_short     = p[12];
            NumberHouse1  = p[13];
            Korp_short    = p[14];
            Korp          = p[15];
            Kvart_short   = p[16];
            Kvart         = p[17];
        }

        /// <summary>
        /// Builds the address string from individual field values.
        /// Format: "COUNTRY,R-short,REGION,RA-short,RAION,C-short,CITY,,,ST-short,STREET,D-short,H,K-short,K,Q-short,Q"
        /// </summary>
        static string BuildAddressString(
            string countryName,
            string regionShort, string region,
            string raionShort, string raion,
            string cityShort, string city,
            string streetShort, string street,
            string domShort, string dom,
            string korpShort, string korp,
            string kvartShort, string kvart)
        {
            // Every part passes through S, so nulls become empty and all output is trimmed and
            // upper case. The two empty fields after the city, plus the absence of a postcode
            // field, give 17 fields. Example: country " x ", dom "5" and all other parts null give
            // "X,,,,,,,,,,,,5,,,,".
            string korpKvart = (S(domShort) + "," + S(dom)) + "," + S(korpShort) + "," + S(korp)
                + "," + S(kvartShort) + "," + S(kvart);
            return S(countryName)
                + "," + S(regionShort) + "," + S(region)
                + "," + S(raionShort) + "," + S(raion)
                + "," + S(cityShort) + "," + S(city)
                + ",,,"
                + S(streetShort) + "," + S(street)
                + "," + korpKvart;
        }

        /// <summary>
        /// Normalises one part: null becomes empty, then the text is trimmed and upper-cased using
        /// the current culture.
        /// </summary>
        static string S(string v) => (v ?? "").Trim().ToUpper();

        #region Команды        
        /// <summary>
        /// Bound to the save button and created in the constructor from savebtn_click.
        /// </summary>
        public ReactiveCommand<Unit, Unit> savebtn { get; }

        /// <summary>
        /// Does nothing unless validation passes. Both branches build the same 17-field string and
        /// differ only in where the name parts come from: the combobox selections when ByUser is
        /// false, the text fields when it is true. The result is copied to address, index and
        /// AdressEditor_Stat before the window closes.
        /// </summary>
        public void savebtn_click()
        {
            if (validation())
            {
                if (ByUser == false)
                {
                    // Each missing selection contributes an empty field. Abbreviations come from
                    // the *_short text properties in both modes, and the street type comes from
                    // TypeStreetSelected.
                    string numberHousecode = NumberHouseSelected != null ? NumberHouseSelected.NAME.Trim() : "";
                    string regioncode      = RegionSelected != null     ? RegionSelected.NAME.Trim().ToUpper() : "";
                    string raioncode       = RaionSelected != null      ? RaionSelected.NAME.Trim().ToUpper() : "";
                    string citycode        = CitySelected != null       ? CitySelected.NAME.Trim().ToUpper() : "";
                    string streetcode      = StreetSelected != null     ? StreetSelected.NAME.Trim().ToUpper() : "";
                    string region_short    = Region_short?.Trim().ToUpper();
                    string raion_short     = Raion_short?.Trim().ToUpper();
                    string city_short      = City_short?.Trim().ToUpper();
                    string typestreetcode  = TypeStreetSelected != null ? TypeStreetSelected.NAME.Trim().ToUpper() : "";

                    address = BuildAddressString(
                        Country != null ? Country.Name : "",
                        Region_short, regioncode,
                        Raion_short, raioncode,
                        City_short, citycode,
                        typestreetcode, streetcode,
                        Dom_short, numberHousecode,
                        Korp_short, Korp,
                        Kvart_short, Kvart);
                    index = Index;
                    // LoadExistingAddress reads these static values back the next time an editor
                    // is constructed.
                    AdressEditor_Stat.address = address;
                    AdressEditor_Stat.index = index;
                    _mainWindow.Close();
                }
                else if (ByUser == true)
                {
                    // Text values are passed as typed; BuildAddressString applies trimming and
                    // upper case.
                    address = BuildAddressString(
                        Country != null ? Country.Name : "",
                        Region_short, Region1,     // region matched by textbox value
                        Raion_short, Raion1,
                        City_short, City1,
                        TypeStreet1, Street1,
                        Dom_short, NumberHouse1,
                        Korp_short, Korp,
                        Kvart_short, Kvart);
                    index = Index;
                    AdressEditor_Stat.address = address;
                    AdressEditor_Stat.index = index;
                    _mainWindow.Close();
                }
            }

        }
        #endregion

        /// <summary>
        /// Country must be set before LoadExistingAddress so a stored country name can be matched.
        /// LoadExistingAddress sets only text fields, not selections, so no cascade setter or
        /// database query fires while parsing. The region list is loaded afterwards.
        /// </summary>
        public AddressEditorViewModel(Avalonia.Controls.Window? mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();

            CountryItems.Add(new Countrylist() { ID = 1, Name = "РОССИЯ" });
            Country = CountryItems.Where(x => x.Name == "РОССИЯ").FirstOrDefault();

            #region Обьявление команд

            savebtn = ReactiveCommand.Create(savebtn_click);
            #endregion

            #region Предзагрузка данных: парсим Classes.AdressEditor_Stat.address
            // обратно в текстбоксы.
            LoadExistingAddress();
            #endregion

            #region Загрузка данных Регион
            // All six queries finish with ToList before anything is added, so an exception from
            // any of them leaves Region empty. The catch discards it and the constructor
            // completes.
            try
            {
                var lstRespblist = db.KLADR.Where(x => x.SOCR == "Респ")
                    .Select(k => new { k.CODE, k.NAME })
                    .ToList();

                var lstCratlist  = db.KLADR.Where(x => x.SOCR == "край")
                    .Select(k => new { k.CODE, k.NAME })
                    .ToList();

                var lstAobllist  = db.KLADR.Where(x => x.SOCR == "Аобл")
                    .Select(k => new { k.CODE, k.NAME })
                    .ToList();

                var lstAOlist    = db.KLADR.Where(x => x.SOCR == "АО")
                    .Select(k => new { k.CODE, k.NAME })
                    .ToList();

                var lstObllist   = db.KLADR.Where(x => x.SOCR == "обл")
                    .Select(k => new { k.CODE, k.NAME })
                    .ToList();

                // The three cities are matched by exact name with SOCR "г" and are listed ahead of
                // every regional group.
                var cityCenterList = db.KLADR
                    .Where(x => (x.NAME == "Санкт-Петербург" || x.NAME == "Москва" || x.NAME == "Севастополь")
                                && x.SOCR == "г")
                    .Select(k => new { k.CODE, k.NAME })
                    .ToList();

                // Each group is sorted on its raw NAME before its label is added. Groups are
                // appended in this order: cities, republics with a "Республика " prefix, then the
                // " край", " автономная область", " автономный округ" and " область" suffix
                // groups.
                foreach (var item in cityCenterList.OrderBy(x => x.NAME))
                {
                    KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME };
                    Region.Add(lst);
                }

                foreach (var item in lstRespblist.OrderBy(x => x.NAME))
                {
                    KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = "Республика " + item.NAME };
                    Region.Add(lst);
                }

                foreach (var item in lstCratlist.OrderBy(x => x.NAME))
                {
                    KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME + " край" };
                    Region.Add(lst);
                }

                foreach (var item in lstAobllist.OrderBy(x => x.NAME))
                {
                    KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME + " автономная область" };
                    Region.Add(lst);
                }

                foreach (var item in lstAOlist.OrderBy(x => x.NAME))
                {
                    KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME + " автономный округ" };
                    Region.Add(lst);
                }

                foreach (var item in lstObllist.OrderBy(x => x.NAME))
                {
                    KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME + " область" };
                    Region.Add(lst);
                }

                Region.OrderBy(x => x.NAME);
            }
            catch (Exception ex)
            {

            }
            #endregion
        }


        #region /// блок Address построчно для записи данных не из справочника
        /// <summary>
        /// ToString returns Name, which a ComboBox shows for an item with no template.
        /// </summary>
        public class Countrylist
        {
            public long ID { get; set; }
            public string? Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

       
        /// <summary>
        /// Plain notifying text property.
        /// </summary>
        string _Faq;
        public string Faq { get { return _Faq; } set { _Faq = value; OnPropertyChanged("Faq"); } }

//-------------------------------------------------------------------------------------------

        #region Регион/Район/Город/Улица/Дом

        public class KLADRlist
        {
            /// <summary>
            /// CODE is the key whose prefixes drive the cascading queries; house entries leave it
            /// null.
            /// </summary>
            public string CODE { get; set; }
            public string NAME { get; set; }

            public override string ToString()
            {
                return NAME;
            }
        }

        /// <summary>
        /// Same shape as KLADRlist, with ToString again returning NAME for display.
        /// </summary>
        public class StreetList
        {
            public string CODE { get; set; }
            public string NAME { get; set; }

            public override string ToString()
            {
                return NAME;
            }
        }


        /// <summary>
        /// Read only on save, where its trimmed NAME becomes the house number.
        /// </summary>
        KLADRlist _NumberHouseSelected;
        public KLADRlist NumberHouseSelected
        {
            get { return _NumberHouseSelected; }
            set
            {
                _NumberHouseSelected = value; OnPropertyChanged(nameof(NumberHouseSelected));

            }
        }
        /// <summary>
        /// Filled by StreetSelected; its entries carry NAME only.
        /// </summary>
        ObservableCollection<KLADRlist> _NumberHouse = new ObservableCollection<KLADRlist>();
        public ObservableCollection<KLADRlist> NumberHouse
        {
            get { return _NumberHouse; }
            set { _NumberHouse = value; OnPropertyChanged(nameof(NumberHouse)); }
        }


        /// <summary>
        /// Resets second_code from CitySelected, so a city must already be selected and its CODE
        /// must have at least 8 characters, or Substring throws. House rows are matched by using
        /// the street's full CODE as a prefix.
        /// </summary>
        KLADRlist _StreetSelected;
        public KLADRlist StreetSelected
        {
            get { return _StreetSelected; }
            set
            {
                _StreetSelected = value; OnPropertyChanged(nameof(StreetSelected));
                if (StreetSelected != null)
                {
                    second_code = CitySelected.CODE.Substring(0, 8);
                    NumberHouse.Clear();
                    var list = db.DOMA.Where(x => x.CODE.StartsWith(StreetSelected.CODE))
                    .Select(k => new { k.CODE, k.NAME }).Distinct().OrderBy(name => name.NAME).ToList();
                    foreach (var item1 in list)
                    {
                        // Each DOMA NAME can hold several numbers. A row named "1,3,5" adds three
                        // entries: "1", "3" and "5".
                        foreach (string item in item1.NAME.Split(','))
                        {
                            KLADRlist lstt = new KLADRlist { NAME = item };
                            NumberHouse.Add(lstt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filled by TypeStreetSelected with CODE and NAME taken from STREET.
        /// </summary>
        ObservableCollection<KLADRlist> _Street = new ObservableCollection<KLADRlist>();
        public ObservableCollection<KLADRlist> Street
        {
            get { return _Street; }
            set { _Street = value; OnPropertyChanged(nameof(Street)); }
        }


        /// <summary>
        /// Uses second_code as left by the latest cascade setter, normally the 8-character city
        /// prefix, and also requires SOCR to equal the chosen type. Distinct applies to the CODE
        /// and NAME pair, so same-named streets with different codes all appear.
        /// </summary>
        KLADRlist _TypeStreetSelected;
        public KLADRlist TypeStreetSelected
        {
            get { return _TypeStreetSelected; }
            set
            {
                _TypeStreetSelected = value; OnPropertyChanged(nameof(TypeStreetSelected));

                if (TypeStreetSelected != null)
                {
                    Street.Clear();

                    foreach (var item in db.STREET.Where(x => x.CODE.StartsWith(second_code) && x.SOCR == TypeStreetSelected.NAME)
                   .Select(k => new { k.CODE, k.NAME }).Distinct().OrderBy(name => name.NAME).ToList())
                    {
                        KLADRlist lst = new KLADRlist { NAME = item.NAME, CODE = item.CODE };
                        Street.Add(lst);
                    }
                }
            }
        }


        /// <summary>
        /// Distinct SOCR values filled by CitySelected; these entries carry NAME only.
        /// </summary>
        ObservableCollection<KLADRlist> _TypeStreet = new ObservableCollection<KLADRlist>();
        public ObservableCollection<KLADRlist> TypeStreet
        {
            get { return _TypeStreet; }
            set { _TypeStreet = value; OnPropertyChanged(nameof(TypeStreet)); }
        }

        /// <summary>
        /// Shared prefix. RegionSelected sets two characters plus "000", RaionSelected sets five
        /// characters, and CitySelected and StreetSelected set eight. TypeStreetSelected reads it,
        /// so changing an upper level after picking a city changes what the street query matches.
        /// </summary>
        public string second_code = "";
        KLADRlist _CitySelected;
        public KLADRlist CitySelected
        {
            get { return _CitySelected; }
            set { _CitySelected = value; OnPropertyChanged(nameof(CitySelected)); 
                // Takes the first 8 characters of the city CODE, so a shorter code throws. It then
                // lists every distinct street abbreviation under that prefix. Example:
                // "1234567890123" gives "12345678". Street and NumberHouse are not cleared here.
                if (CitySelected != null)
                {
                    TypeStreet.Clear();

                    second_code = _CitySelected.CODE.Substring(0, 8);
                    var type = db.STREET.Where(x => x.CODE.StartsWith(second_code) && x.CODE.Length >= 5)
                    .Select(s => s.SOCR).Distinct().ToList();

                    foreach (var item in type)
                    {
                        KLADRlist lst = new KLADRlist { NAME = item };
                        TypeStreet.Add(lst);
                    }
                }

            }
}


        /// <summary>
        /// Filled by RegionSelected or RaionSelected, each of which clears it first.
        /// </summary>
        ObservableCollection<KLADRlist> _City = new ObservableCollection<KLADRlist>();
        public ObservableCollection<KLADRlist> City
        {
            get { return _City; }
            set { _City = value; OnPropertyChanged(nameof(City)); }
        }

        KLADRlist _RaionSelected;
        public KLADRlist RaionSelected
        {
            get { return _RaionSelected; }
            set
            {
                _RaionSelected = value; OnPropertyChanged(nameof(RaionSelected));

                // Lists every KLADR row whose CODE starts with the raion's first five characters,
                // with no SOCR filter and no deduplication, so the raion's own row appears too.
                // Names are shown as stored, without a suffix.
                if (RaionSelected != null)
                {
                    City.Clear();
                    second_code = _RaionSelected.CODE.Substring(0, 5);
                    foreach (var item in db.KLADR.Where(x => x.CODE.StartsWith(second_code) && x.CODE.Length >= 5).ToList())
                    {
                        KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME };
                        City.Add(lst);
                    }
                }
            }
        }


        /// <summary>
        /// Filled by RegionSelected with " район" labels.
        /// </summary>
        ObservableCollection<KLADRlist> _Raion = new ObservableCollection<KLADRlist>();
        public ObservableCollection<KLADRlist> Raion
        {
            get { return _Raion; }
            set { _Raion = value; OnPropertyChanged(nameof(Raion)); }
        }

        KLADRlist _RegionSelected;
        public KLADRlist RegionSelected
        {
            get { return _RegionSelected; }
            set
            {
                _RegionSelected = value;
                OnPropertyChanged(nameof(RegionSelected));

                // Rebuilds two lists from the first two characters of the region code. Raion gets
                // rows with SOCR "р-н", labelled with " район". City gets rows with SOCR "г" under
                // that prefix plus "000". They are grouped by NAME after ToList, so deduplication
                // runs in memory and keeps the first row for each name. Example: "1200000000000"
                // gives "12" and "12000". TypeStreet, Street and NumberHouse are left as they
                // were.
                if (RegionSelected != null)
                {
                    Raion.Clear();

                    string first_code = _RegionSelected.CODE.Substring(0, 2);
                    foreach (var item in db.KLADR.Where(x => x.CODE.StartsWith(first_code) && x.SOCR == "р-н" && x.CODE.Length >= 5).ToList())
                    {
                        KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME + " район" };
                        Raion.Add(lst);
                    }
                    City.Clear();
                    second_code = _RegionSelected.CODE.Substring(0, 2) + "000";
                    foreach (var item in db.KLADR
                        .Where(x => x.CODE.StartsWith(second_code) && x.SOCR == "г" && x.CODE.Length >= 5)
                        .ToList()
                        .GroupBy(city => city.NAME)
                        .Select(g => g.First()))
                    {
                        KLADRlist lst = new KLADRlist { CODE = item.CODE, NAME = item.NAME };
                        City.Add(lst);
                    }
                }
            }
        }


        /// <summary>
        /// Filled once by the constructor; its selection starts the cascade.
        /// </summary>
        ObservableCollection<KLADRlist> _Region = new ObservableCollection<KLADRlist>();
        public ObservableCollection<KLADRlist> Region
        {
            get { return _Region; }
            set { _Region = value; OnPropertyChanged(nameof(Region)); }
        }
        #endregion
        #endregion 
    }
}
