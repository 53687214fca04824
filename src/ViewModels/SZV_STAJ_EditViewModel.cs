/*
 * Loads or creates one FormsSZV_STAJ_2017 record, mirrors its fields in bindable properties, and
 * writes them back when the base class saves. Load picks the record by Transport.ID, places it in
 * ODV_Stat.STAJ2017, and fills Razd5Grid from the record's FormsSZV_STAJ_4_2017 rows. The razd5
 * commands open SZV_STAJ_5_Edit on that same object and refresh through UpdateGrids. Deletes
 * change both the collection and the EF context, so nothing is stored until the shared context is
 * saved.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    /// <summary>
    /// Adds or edits one FormsSZV_STAJ_2017 record of an ODV-1 form. FormsOptions.Action says the
    /// mode; Transport.ID is the form's ID on "add" and the record's ID on "edit". The record is
    /// kept in ODV_Stat.STAJ2017 while the window is open, so SZV_STAJ_5_Edit and the period
    /// dialogs change it in place.
    /// </summary>
    public class SZV_STAJ_EditViewModel : ODV_StajEditViewModel
    {
        public FormsSZV_STAJ_2017 szvStaj { get; set; }

        public ReactiveCommand<Unit, Unit> razd5_addBtn { get; }
        public ReactiveCommand<Unit, Unit> razd5_editBtn { get; }
        public ReactiveCommand<Unit, Unit> razd5_delBtn { get; }

        protected override string TypeWindow => "СТАЖ";
        /// <summary>
        /// Hands the base class this record's StajOsn collection, so the base class works on this
        /// record's periods.
        /// </summary>
        protected override ICollection<StajOsn> StajOsnList => szvStaj.StajOsn;

        public SZV_STAJ_EditViewModel(Window mainWindow) : base(mainWindow)
        {
            try
            {
                // Commands are created before Load, so they exist even when Load throws and the
                // error is only logged.
                razd5_addBtn = ReactiveCommand.Create(razd5_addBtn_Click);
                razd5_editBtn = ReactiveCommand.Create(razd5_editBtn_Click);
                razd5_delBtn = ReactiveCommand.Create(razd5_delBtn_Click);
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void Load()
        {
            if (Action == "edit")
            {
                // Eager-loads the FormsSZV_STAJ_4_2017 rows and the periods with their StajLgot
                // rows, so the grid reads them from the entity. First throws when the ID is
                // unknown.
                szvStaj = db.FormsSZV_STAJ_2017.Include(x => x.FormsSZV_STAJ_4_2017)
                    .Include(x => x.StajOsn).ThenInclude(x => x.StajLgot).First(x => x.ID == Transport.ID);
                StaffID = szvStaj.StaffID;
                Year = szvStaj.Year;
                // A null TypeInfo shows as the first item.
                TypeInfo_Ind = szvStaj.TypeInfo ?? 0;
                DateFilling = szvStaj.DateFilling;
                Dismissed = szvStaj.Dismissed;
                // The flags are stored as bytes, and only 1 reads as true; 0, 2 or null all read
                // as false.
                OPSFeeNach = szvStaj.OPSFeeNach == 1;
                DopTarFeeNach = szvStaj.DopTarFeeNach == 1;
            }
            else
            {
                // A new record takes the year and the insurer of its ODV-1 form.
                FormsODV_1_2017 odv = db.FormsODV_1_2017.First(x => x.ID == Transport.ID);
                szvStaj = new FormsSZV_STAJ_2017 { FormsODV_1_2017_ID = odv.ID, InsurerID = odv.InsurerID ?? Options.InsID };
                Year = odv.Year;
            }
            // Set on both paths, so ODV_Stat.STAJ2017 always holds this window's record.
            ODV_Stat.STAJ2017 = szvStaj;
            ShowStaff();
            UpdateGrids();
        }

        public override void UpdateGrids()
        {
            // Keeps the selection and clamps it to the new last row. For example, index 2 with one
            // row left becomes Min(2, 0) = 0, and an empty grid gives -1.
            int i5 = Razd5_Ind;
            Razd5Grid = new ObservableCollection<FormsSZV_STAJ_4_2017>(szvStaj.FormsSZV_STAJ_4_2017);
            Razd5_Ind = Math.Min(i5, Razd5Grid.Count - 1);
            base.UpdateGrids();
        }

        #region Сведения об уплаченных взносах
        private void razd5_addBtn_Click()
        {
            // Add needs no selection. The mode goes through FormsOptions.Action just before the
            // dialog opens.
            FormsOptions.Action = "add";
            _dialogService.ShowDialog_SZV_STAJ_5_Edit(_mainWindow, UpdateGrids);
        }

        public void razd5_editBtn_Click()
        {
            if (Razd5_Ind < 0 || Razd5_Ind >= Razd5Grid.Count) return;
            FormsOptions.Action = "edit";
            // ODV_Stat.INDEX is the position in szvStaj.FormsSZV_STAJ_4_2017, because the grid is
            // copied from that collection in order.
            ODV_Stat.INDEX = Razd5_Ind;
            _dialogService.ShowDialog_SZV_STAJ_5_Edit(_mainWindow, UpdateGrids);
        }

        private void razd5_delBtn_Click()
        {
            if (Razd5_Ind < 0 || Razd5_Ind >= Razd5Grid.Count) return;
            // The grid holds the entity's own rows. A nonzero ID marks a stored row, which is also
            // marked for deletion in the context, while a row with ID 0 only leaves the
            // collection.
            FormsSZV_STAJ_4_2017 row = Razd5Grid[Razd5_Ind];
            szvStaj.FormsSZV_STAJ_4_2017.Remove(row);
            if (row.ID != 0) db.FormsSZV_STAJ_4_2017.Remove(row);
            UpdateGrids();
        }
        #endregion

        /// <summary>
        /// Copies the values onto the entity without saving the context. Year is narrowed to short,
        /// a missing filling date becomes today, and DateComposit is restamped with the current
        /// time on every save. On add, the entity is attached to the context here.
        /// </summary>
        protected override void Save()
        {
            szvStaj.StaffID = StaffID;
            szvStaj.Year = (short)Year;
            szvStaj.TypeInfo = (byte)TypeInfo_Ind;
            szvStaj.DateFilling = DateFilling ?? DateTime.Today;
            szvStaj.DateComposit = DateTime.Now;
            szvStaj.Dismissed = Dismissed;
            // Writes true as 1 and false as 0, which the Load rule reads back unchanged.
            szvStaj.OPSFeeNach = (byte)(OPSFeeNach ? 1 : 0);
            szvStaj.DopTarFeeNach = (byte)(DopTarFeeNach ? 1 : 0);
            if (Action != "edit") db.FormsSZV_STAJ_2017.Add(szvStaj);
        }

        #region Properties
        /// <summary>
        /// The index is the stored TypeInfo, as the list of the ODV-1 window shows it.
        /// </summary>
        public List<string> TypeInfoItems { get; } = new List<string> { "Исходная", "Дополняющая", "Назначение пенсии" };

        private int _TypeInfo_Ind;
        public int TypeInfo_Ind { get => _TypeInfo_Ind; set { _TypeInfo_Ind = value; OnPropertyChanged(nameof(TypeInfo_Ind)); } }

        private bool _OPSFeeNach;
        public bool OPSFeeNach { get => _OPSFeeNach; set { _OPSFeeNach = value; OnPropertyChanged(nameof(OPSFeeNach)); } }

        private bool _DopTarFeeNach;
        public bool DopTarFeeNach { get => _DopTarFeeNach; set { _DopTarFeeNach = value; OnPropertyChanged(nameof(DopTarFeeNach)); } }

        private ObservableCollection<FormsSZV_STAJ_4_2017> _Razd5Grid = new ObservableCollection<FormsSZV_STAJ_4_2017>();
        public ObservableCollection<FormsSZV_STAJ_4_2017> Razd5Grid { get => _Razd5Grid; set { _Razd5Grid = value; OnPropertyChanged(nameof(Razd5Grid)); } }

        /// <summary>
        /// -1 means no selection; UpdateGrids keeps the index at most Count - 1.
        /// </summary>
        private int _Razd5_Ind = -1;
        public int Razd5_Ind { get => _Razd5_Ind; set { _Razd5_Ind = value; OnPropertyChanged(nameof(Razd5_Ind)); } }
        #endregion
    }
}
