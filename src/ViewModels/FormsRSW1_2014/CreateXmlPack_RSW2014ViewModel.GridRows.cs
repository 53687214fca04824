/*
 * Declares plain data holders for grids and drop-down lists: a nested private holder of amounts,
 * an optional date range and a type number; a form row of year, period, correction number and four
 * amounts; a checkable correction-period item with change notification; and an ID/text pair.
 */
using System;
using Avalonia.Collections;
using System.ComponentModel;
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using ReactiveUI;
using PU.Models;
using PU.Views;
using System.Reactive.Linq;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel:ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private partial class stajOsnCont
        {
            public decimal chas { get;set;}
            public decimal deni { get;set;}
            /// <summary>
            /// Both ends of the range are nullable, so either may be unset.
            /// </summary>
            public DateTime? start { get;set;}
            public DateTime? finish { get;set;}
            public int Tip2014 { get;set;}
        }
    }

    public class RSWFormGridRow
    {
        public long ID { get; set; }

        public short Year { get; set; }

        public string Period { get; set; }

        public short KorrNum { get; set; }

        public decimal OPS { get; set; }

        public decimal OMS { get; set; }

        public decimal dopTar1 { get; set; }

        public decimal dopTar2 { get; set; }
    }

    public class KorrPeriodGridItem : RaschetPeriodContainer, System.ComponentModel.INotifyPropertyChanged
    {
        private bool _checkBox;

        public bool CheckBox
        {
            get => _checkBox; set
            {
                _checkBox = value;
                // Raised on every assignment, even when the value is unchanged, so bound views
                // refresh the checkbox each time.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CheckBox)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class DropList
    {
        public long ID { get; set; }

        public string Drop { get; set; }

        /// <summary>
        /// Controls that show items through ToString display the Drop text, which is null if Drop
        /// was never set.
        /// </summary>
        public override string ToString()
        {
            return this.Drop;
        }
    }
}
