/*
 * Holds a long, flat set of form fields for the edit view model as bindable properties: nullable
 * decimals for most of them, and a few nullable DateTime and string values. Each property is a
 * plain wrapper. The getter returns its underscore-prefixed backing field, and the setter stores
 * the new value and then calls OnPropertyChanged with the property's own name as a string literal.
 * Through that call, anything listening via INotifyPropertyChanged learns which field changed and
 * can read it again. No property validates, converts or computes anything, and none reads or
 * writes any other property, so totals or cross-field checks are not done by these accessors.
 */
using System;
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Input;
using ReactiveUI;
using PU.Models;
using System.ComponentModel;
using DynamicData;


namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class RSW2014_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// First of the wrappers. Its getter hands back the backing field unchanged and its setter
        /// assigns, then notifies. Every property below repeats this shape with only the type and
        /// the name changing, so one change to the pattern must be made in each of them.
        /// </summary>
        public decimal? s_100_4
        {
            // Reading has no side effect and raises nothing, so a binding may read this as often
            // as it likes without causing notifications.
            get { return _s_100_4; }
            set
            {
                // The field is written before the notification so that a listener reading s_100_4
                // inside its handler already sees the new value; swapping these two lines would
                // let listeners see the old one.
                _s_100_4 = value;
                // The literal is the only link between the notification and the property, and
                // nothing at compile time compares the two; renaming the property means editing
                // this text as well, or listeners keyed on "s_100_4" stop refreshing.
                OnPropertyChanged("s_100_4");
            }
        }
        /// <summary>
        /// The setter compares nothing, so assigning the value it already holds still raises the
        /// notification; for example, setting 10m twice in a row notifies twice.
        /// </summary>
        public decimal? s_100_5
        {
            get { return _s_100_5; }
            set
            {
                // If a listener reacts to this notification by setting s_100_5 again, the setter
                // runs and notifies again, since it has no guard against re-entry.
                _s_100_5 = value;
                OnPropertyChanged("s_100_5");
            }
        }
        /// <summary>
        /// The s_110 through s_114 groups each declare the suffixes 0, 3, 4 and 5, and each of
        /// those twenty properties is a separate, independent value.
        /// </summary>
        public decimal? s_110_0
        {
            get { return _s_110_0; }
            set
            {
                // A null value is stored as null, not as zero. Lifted C# arithmetic then
                // propagates it: s_110_0 + 5m yields null when s_110_0 is null, and
                // GetValueOrDefault() turns that null into 0m.
                _s_110_0 = value;
                OnPropertyChanged("s_110_0");
            }
        }
        public decimal? s_110_3
        {
            get { return _s_110_3; }
            set
            {
                // No sign, range or scale check is made, so -1.5m is kept as given. decimal also
                // keeps trailing zeros, so 1.50m reads back as 1.50 rather than 1.5.
                _s_110_3 = value;
                OnPropertyChanged("s_110_3");
            }
        }
        public decimal? s_110_4
        {
            get { return _s_110_4; }
            set
            {
                // Comparisons on nullable values follow the language rules: with s_110_4 null,
                // both s_110_4 > 0 and s_110_4 < 0 are false, while s_110_4 == null is true.
                _s_110_4 = value;
                OnPropertyChanged("s_110_4");
            }
        }
        public decimal? s_110_5
        {
            get { return _s_110_5; }
            set
            {
                _s_110_5 = value;
                OnPropertyChanged("s_110_5");
            }
        }
        /// <summary>
        /// Setting this property changes no other field, so any value that callers derive from
        /// s_111 entries must be recomputed by those callers after a change.
        /// </summary>
        public decimal? s_111_0
        {
            get { return _s_111_0; }
            set
            {
                _s_111_0 = value;
                OnPropertyChanged("s_111_0");
            }
        }
        public decimal? s_111_3
        {
            get { return _s_111_3; }
            set
            {
                // Code inside the class that assigns _s_111_3 directly skips this setter and
                // therefore skips the notification, so bound views keep showing the previous value
                // until the property setter is used.
                _s_111_3 = value;
                OnPropertyChanged("s_111_3");
            }
        }
        public decimal? s_111_4
        {
            get { return _s_111_4; }
            set
            {
                _s_111_4 = value;
                OnPropertyChanged("s_111_4");
            }
        }
        public decimal? s_111_5
        {
            get { return _s_111_5; }
            set
            {
                _s_111_5 = value;
                OnPropertyChanged("s_111_5");
            }
        }
        /// <summary>
        /// Like the other groups, the s_112 entries are bound only by name; a binding path that
        /// differs in case or spelling from "s_112_0" will not reach this property.
        /// </summary>
        public decimal? s_112_0
        {
            get { return _s_112_0; }
            set
            {
                _s_112_0 = value;
                OnPropertyChanged("s_112_0");
            }
        }
        public decimal? s_112_3
        {
            get { return _s_112_3; }
            set
            {
                // Exactly one notification carries the name "s_112_3"; listeners filtering on that
                // text see nothing when another field of the group changes.
                _s_112_3 = value;
                OnPropertyChanged("s_112_3");
            }
        }
        public decimal? s_112_4
        {
            get { return _s_112_4; }
            set
            {
                _s_112_4 = value;
                OnPropertyChanged("s_112_4");
            }
        }
        public decimal? s_112_5
        {
            get { return _s_112_5; }
            set
            {
                _s_112_5 = value;
                OnPropertyChanged("s_112_5");
            }
        }
        /// <summary>
        /// The s_113 group follows the same 0, 3, 4, 5 suffix set as s_110, s_111, s_112 and s_114.
        /// </summary>
        public decimal? s_113_0
        {
            get { return _s_113_0; }
            set
            {
                _s_113_0 = value;
                OnPropertyChanged("s_113_0");
            }
        }
        public decimal? s_113_3
        {
            get { return _s_113_3; }
            set
            {
                // Any decimal value, including zero and negatives, passes straight through; a view
                // that must reject a value has to do so before it reaches this setter.
                _s_113_3 = value;
                OnPropertyChanged("s_113_3");
            }
        }
        public decimal? s_113_4
        {
            get { return _s_113_4; }
            set
            {
                _s_113_4 = value;
                OnPropertyChanged("s_113_4");
            }
        }
        public decimal? s_113_5
        {
            get { return _s_113_5; }
            set
            {
                _s_113_5 = value;
                OnPropertyChanged("s_113_5");
            }
        }
        /// <summary>
        /// The s_114 group is the last of the groups using the 0, 3, 4, 5 suffixes; the next group
        /// switches to a full run of suffixes.
        /// </summary>
        public decimal? s_114_0
        {
            get { return _s_114_0; }
            set
            {
                _s_114_0 = value;
                OnPropertyChanged("s_114_0");
            }
        }
        public decimal? s_114_3
        {
            get { return _s_114_3; }
            set
            {
                // With a null current value, s_114_3 ?? 0m gives 0m; with 2.5m it gives 2.5m,
                // which is how a reader can treat an unset field as zero.
                _s_114_3 = value;
                OnPropertyChanged("s_114_3");
            }
        }
        public decimal? s_114_4
        {
            get { return _s_114_4; }
            set
            {
                _s_114_4 = value;
                OnPropertyChanged("s_114_4");
            }
        }
        public decimal? s_114_5
        {
            get { return _s_114_5; }
            set
            {
                _s_114_5 = value;
                OnPropertyChanged("s_114_5");
            }
        }
        /// <summary>
        /// The s_120 group declares all suffixes from 0 to 5, six properties in total, and each
        /// raises its own name.
        /// </summary>
        public decimal? s_120_0
        {
            get { return _s_120_0; }
            set
            {
                _s_120_0 = value;
                OnPropertyChanged("s_120_0");
            }
        }
        public decimal? s_120_1
        {
            get { return _s_120_1; }
            set
            {
                // Because the notification names only s_120_1, a listener that displays the whole
                // s_120 group must subscribe to, or re-read, each of the six names separately.
                _s_120_1 = value;
                OnPropertyChanged("s_120_1");
            }
        }
        public decimal? s_120_2
        {
            get { return _s_120_2; }
            set
            {
                _s_120_2 = value;
                OnPropertyChanged("s_120_2");
            }
        }
        public decimal? s_120_3
        {
            get { return _s_120_3; }
            set
            {
                // The setter copies the decimal into the field; decimal is a value type, so later
                // changes to the caller's variable do not affect the stored value.
                _s_120_3 = value;
                OnPropertyChanged("s_120_3");
            }
        }
        public decimal? s_120_4
        {
            get { return _s_120_4; }
            set
            {
                _s_120_4 = value;
                OnPropertyChanged("s_120_4");
            }
        }
        public decimal? s_120_5
        {
            get { return _s_120_5; }
            set
            {
                _s_120_5 = value;
                OnPropertyChanged("s_120_5");
            }
        }
        /// <summary>
        /// The s_121 group has only the suffixes 0 and 1.
        /// </summary>
        public decimal? s_121_0
        {
            get { return _s_121_0; }
            set
            {
                _s_121_0 = value;
                OnPropertyChanged("s_121_0");
            }
        }
        public decimal? s_121_1
        {
            get { return _s_121_1; }
            set
            {
                _s_121_1 = value;
                OnPropertyChanged("s_121_1");
            }
        }
        /// <summary>
        /// The s_130 group again runs from suffix 0 to 5, matching the shape of s_120.
        /// </summary>
        public decimal? s_130_0
        {
            get { return _s_130_0; }
            set
            {
                _s_130_0 = value;
                OnPropertyChanged("s_130_0");
            }
        }
        public decimal? s_130_1
        {
            get { return _s_130_1; }
            set
            {
                // Assigning null after a value, for example 7m followed by null, notifies both
                // times and leaves the field null, which readers must handle the same way as a
                // field never set.
                _s_130_1 = value;
                OnPropertyChanged("s_130_1");
            }
        }
        public decimal? s_130_2
        {
            get { return _s_130_2; }
            set
            {
                _s_130_2 = value;
                OnPropertyChanged("s_130_2");
            }
        }
        public decimal? s_130_3
        {
            get { return _s_130_3; }
            set
            {
                _s_130_3 = value;
                OnPropertyChanged("s_130_3");
            }
        }
        public decimal? s_130_4
        {
            get { return _s_130_4; }
            set
            {
                _s_130_4 = value;
                OnPropertyChanged("s_130_4");
            }
        }
        public decimal? s_130_5
        {
            get { return _s_130_5; }
            set
            {
                _s_130_5 = value;
                OnPropertyChanged("s_130_5");
            }
        }
        /// <summary>
        /// The s_140 to s_144 groups each declare suffixes 0 to 5, thirty properties in total, all
        /// with the same wrapper shape.
        /// </summary>
        public decimal? s_140_0
        {
            get { return _s_140_0; }
            set
            {
                _s_140_0 = value;
                OnPropertyChanged("s_140_0");
            }
        }
        public decimal? s_140_1
        {
            get { return _s_140_1; }
            set
            {
                // The argument to OnPropertyChanged is written by hand for each property, so a
                // copy-pasted block must have both the field and the literal renamed, for example
                // _s_140_1 and "s_140_1" together.
                _s_140_1 = value;
                OnPropertyChanged("s_140_1");
            }
        }
        public decimal? s_140_2
        {
            get { return _s_140_2; }
            set
            {
                _s_140_2 = value;
                OnPropertyChanged("s_140_2");
            }
        }
        public decimal? s_140_3
        {
            get { return _s_140_3; }
            set
            {
                _s_140_3 = value;
                OnPropertyChanged("s_140_3");
            }
        }
        public decimal? s_140_4
        {
            get { return _s_140_4; }
            set
            {
                _s_140_4 = value;
                OnPropertyChanged("s_140_4");
            }
        }
        public decimal? s_140_5
        {
            get { return _s_140_5; }
            set
            {
                _s_140_5 = value;
                OnPropertyChanged("s_140_5");
            }
        }
        /// <summary>
        /// The s_141 group continues the 0 to 5 run; nothing links its values to those of s_140,
        /// even where the suffixes match.
        /// </summary>
        public decimal? s_141_0
        {
            get { return _s_141_0; }
            set
            {
                _s_141_0 = value;
                OnPropertyChanged("s_141_0");
            }
        }
        public decimal? s_141_1
        {
            get { return _s_141_1; }
            set
            {
                _s_141_1 = value;
                OnPropertyChanged("s_141_1");
            }
        }
        public decimal? s_141_2
        {
            get { return _s_141_2; }
            set
            {
                _s_141_2 = value;
                OnPropertyChanged("s_141_2");
            }
        }
        public decimal? s_141_3
        {
            get { return _s_141_3; }
            set
            {
                _s_141_3 = value;
                OnPropertyChanged("s_141_3");
            }
        }
        public decimal? s_141_4
        {
            get { return _s_141_4; }
            set
            {
                _s_141_4 = value;
                OnPropertyChanged("s_141_4");
            }
        }
        public decimal? s_141_5
        {
            get { return _s_141_5; }
            set
            {
                _s_141_5 = value;
                OnPropertyChanged("s_141_5");
            }
        }
        /// <summary>
        /// The s_142 entries are independent of one another: setting s_142_0 to 3m leaves s_142_1
        /// to s_142_5 exactly as they were.
        /// </summary>
        public decimal? s_142_0
        {
            get { return _s_142_0; }
            set
            {
                _s_142_0 = value;
                OnPropertyChanged("s_142_0");
            }
        }
        public decimal? s_142_1
        {
            get { return _s_142_1; }
            set
            {
                _s_142_1 = value;
                OnPropertyChanged("s_142_1");
            }
        }
        public decimal? s_142_2
        {
            get { return _s_142_2; }
            set
            {
                _s_142_2 = value;
                OnPropertyChanged("s_142_2");
            }
        }
        public decimal? s_142_3
        {
            get { return _s_142_3; }
            set
            {
                _s_142_3 = value;
                OnPropertyChanged("s_142_3");
            }
        }
        public decimal? s_142_4
        {
            get { return _s_142_4; }
            set
            {
                _s_142_4 = value;
                OnPropertyChanged("s_142_4");
            }
        }
        public decimal? s_142_5
        {
            get { return _s_142_5; }
            set
            {
                _s_142_5 = value;
                OnPropertyChanged("s_142_5");
            }
        }
        /// <summary>
        /// The s_143 group repeats the six-suffix layout, with each setter writing only its own
        /// backing field.
        /// </summary>
        public decimal? s_143_0
        {
            get { return _s_143_0; }
            set
            {
                _s_143_0 = value;
                OnPropertyChanged("s_143_0");
            }
        }
        public decimal? s_143_1
        {
            get { return _s_143_1; }
            set
            {
                _s_143_1 = value;
                OnPropertyChanged("s_143_1");
            }
        }
        public decimal? s_143_2
        {
            get { return _s_143_2; }
            set
            {
                _s_143_2 = value;
                OnPropertyChanged("s_143_2");
            }
        }
        public decimal? s_143_3
        {
            get { return _s_143_3; }
            set
            {
                _s_143_3 = value;
                OnPropertyChanged("s_143_3");
            }
        }
        public decimal? s_143_4
        {
            get { return _s_143_4; }
            set
            {
                _s_143_4 = value;
                OnPropertyChanged("s_143_4");
            }
        }
        public decimal? s_143_5
        {
            get { return _s_143_5; }
            set
            {
                _s_143_5 = value;
                OnPropertyChanged("s_143_5");
            }
        }
        /// <summary>
        /// The s_144 group closes the run of s_140 to s_144 groups.
        /// </summary>
        public decimal? s_144_0
        {
            get { return _s_144_0; }
            set
            {
                _s_144_0 = value;
                OnPropertyChanged("s_144_0");
            }
        }
        public decimal? s_144_1
        {
            get { return _s_144_1; }
            set
            {
                _s_144_1 = value;
                OnPropertyChanged("s_144_1");
            }
        }
        public decimal? s_144_2
        {
            get { return _s_144_2; }
            set
            {
                _s_144_2 = value;
                OnPropertyChanged("s_144_2");
            }
        }
        public decimal? s_144_3
        {
            get { return _s_144_3; }
            set
            {
                _s_144_3 = value;
                OnPropertyChanged("s_144_3");
            }
        }
        public decimal? s_144_4
        {
            get { return _s_144_4; }
            set
            {
                _s_144_4 = value;
                OnPropertyChanged("s_144_4");
            }
        }
        public decimal? s_144_5
        {
            get { return _s_144_5; }
            set
            {
                _s_144_5 = value;
                OnPropertyChanged("s_144_5");
            }
        }
        /// <summary>
        /// The s_150 group is the last decimal group here with suffixes 0 to 5.
        /// </summary>
        public decimal? s_150_0
        {
            get { return _s_150_0; }
            set
            {
                _s_150_0 = value;
                OnPropertyChanged("s_150_0");
            }
        }
        public decimal? s_150_1
        {
            get { return _s_150_1; }
            set
            {
                _s_150_1 = value;
                OnPropertyChanged("s_150_1");
            }
        }
        public decimal? s_150_2
        {
            get { return _s_150_2; }
            set
            {
                _s_150_2 = value;
                OnPropertyChanged("s_150_2");
            }
        }
        public decimal? s_150_3
        {
            get { return _s_150_3; }
            set
            {
                _s_150_3 = value;
                OnPropertyChanged("s_150_3");
            }
        }
        public decimal? s_150_4
        {
            get { return _s_150_4; }
            set
            {
                _s_150_4 = value;
                OnPropertyChanged("s_150_4");
            }
        }
        public decimal? s_150_5
        {
            get { return _s_150_5; }
            set
            {
                // This notification fires on whatever thread runs the setter, since the setter
                // does no dispatching of its own.
                _s_150_5 = value;
                OnPropertyChanged("s_150_5");
            }
        }
        /// <summary>
        /// From here the s_220, s_221, s_223, s_224 and s_225 groups each declare the suffixes 0 to
        /// 3 only, four properties per group.
        /// </summary>
        public decimal? s_220_0
        {
            get { return _s_220_0; }
            set
            {
                _s_220_0 = value;
                OnPropertyChanged("s_220_0");
            }
        }
        public decimal? s_220_1
        {
            get { return _s_220_1; }
            set
            {
                _s_220_1 = value;
                OnPropertyChanged("s_220_1");
            }
        }
        public decimal? s_220_2
        {
            get { return _s_220_2; }
            set
            {
                // The stored value is returned by the getter exactly as written, with no rounding,
                // so 0.125m stays 0.125m.
                _s_220_2 = value;
                OnPropertyChanged("s_220_2");
            }
        }
        public decimal? s_220_3
        {
            get { return _s_220_3; }
            set
            {
                _s_220_3 = value;
                OnPropertyChanged("s_220_3");
            }
        }
        /// <summary>
        /// The s_221 group uses the same four suffixes as s_220.
        /// </summary>
        public decimal? s_221_0
        {
            get { return _s_221_0; }
            set
            {
                _s_221_0 = value;
                OnPropertyChanged("s_221_0");
            }
        }
        public decimal? s_221_1
        {
            get { return _s_221_1; }
            set
            {
                _s_221_1 = value;
                OnPropertyChanged("s_221_1");
            }
        }
        public decimal? s_221_2
        {
            get { return _s_221_2; }
            set
            {
                _s_221_2 = value;
                OnPropertyChanged("s_221_2");
            }
        }
        public decimal? s_221_3
        {
            get { return _s_221_3; }
            set
            {
                _s_221_3 = value;
                OnPropertyChanged("s_221_3");
            }
        }


        /// <summary>
        /// The s_223 group follows s_221 directly with no s_222 group declared among these
        /// properties, so the numeric names are not a continuous sequence.
        /// </summary>
        public decimal? s_223_0
        {
            get { return _s_223_0; }
            set
            {
                _s_223_0 = value;
                OnPropertyChanged("s_223_0");
            }
        }
        public decimal? s_223_1
        {
            get { return _s_223_1; }
            set
            {
                _s_223_1 = value;
                OnPropertyChanged("s_223_1");
            }
        }
        public decimal? s_223_2
        {
            get { return _s_223_2; }
            set
            {
                _s_223_2 = value;
                OnPropertyChanged("s_223_2");
            }
        }
        public decimal? s_223_3
        {
            get { return _s_223_3; }
            set
            {
                _s_223_3 = value;
                OnPropertyChanged("s_223_3");
            }
        }
        /// <summary>
        /// The s_224 entries, like all the others, store null as null, so an empty entry differs
        /// from an explicit 0m when read back.
        /// </summary>
        public decimal? s_224_0
        {
            get { return _s_224_0; }
            set
            {
                _s_224_0 = value;
                OnPropertyChanged("s_224_0");
            }
        }
        public decimal? s_224_1
        {
            get { return _s_224_1; }
            set
            {
                _s_224_1 = value;
                OnPropertyChanged("s_224_1");
            }
        }
        public decimal? s_224_2
        {
            get { return _s_224_2; }
            set
            {
                _s_224_2 = value;
                OnPropertyChanged("s_224_2");
            }
        }
        public decimal? s_224_3
        {
            get { return _s_224_3; }
            set
            {
                _s_224_3 = value;
                OnPropertyChanged("s_224_3");
            }
        }
        /// <summary>
        /// The s_225 group is the last of the groups in the 220 range.
        /// </summary>
        public decimal? s_225_0
        {
            get { return _s_225_0; }
            set
            {
                _s_225_0 = value;
                OnPropertyChanged("s_225_0");
            }
        }
        public decimal? s_225_1
        {
            get { return _s_225_1; }
            set
            {
                _s_225_1 = value;
                OnPropertyChanged("s_225_1");
            }
        }
        public decimal? s_225_2
        {
            get { return _s_225_2; }
            set
            {
                _s_225_2 = value;
                OnPropertyChanged("s_225_2");
            }
        }
        public decimal? s_225_3
        {
            get { return _s_225_3; }
            set
            {
                _s_225_3 = value;
                OnPropertyChanged("s_225_3");
            }
        }
        /// <summary>
        /// The s_230, s_231, s_233, s_234 and s_235 groups repeat the four-suffix layout of the 220
        /// range, group for group.
        /// </summary>
        public decimal? s_230_0
        {
            get { return _s_230_0; }
            set
            {
                _s_230_0 = value;
                OnPropertyChanged("s_230_0");
            }
        }
        public decimal? s_230_1
        {
            get { return _s_230_1; }
            set
            {
                _s_230_1 = value;
                OnPropertyChanged("s_230_1");
            }
        }
        public decimal? s_230_2
        {
            get { return _s_230_2; }
            set
            {
                // Reading s_230_2 right after the setter returns gives the value just written,
                // since nothing else in the accessor touches the field.
                _s_230_2 = value;
                OnPropertyChanged("s_230_2");
            }
        }
        public decimal? s_230_3
        {
            get { return _s_230_3; }
            set
            {
                _s_230_3 = value;
                OnPropertyChanged("s_230_3");
            }
        }
        public decimal? s_231_0
        {
            get { return _s_231_0; }
            set
            {
                _s_231_0 = value;
                OnPropertyChanged("s_231_0");
            }
        }
        public decimal? s_231_1
        {
            get { return _s_231_1; }
            set
            {
                _s_231_1 = value;
                OnPropertyChanged("s_231_1");
            }
        }
        public decimal? s_231_2
        {
            get { return _s_231_2; }
            set
            {
                _s_231_2 = value;
                OnPropertyChanged("s_231_2");
            }
        }
        public decimal? s_231_3
        {
            get { return _s_231_3; }
            set
            {
                _s_231_3 = value;
                OnPropertyChanged("s_231_3");
            }
        }
        /// <summary>
        /// As in the 220 range, the 230 range goes from s_231 straight to s_233.
        /// </summary>
        public decimal? s_233_0
        {
            get { return _s_233_0; }
            set
            {
                _s_233_0 = value;
                OnPropertyChanged("s_233_0");
            }
        }
        public decimal? s_233_1
        {
            get { return _s_233_1; }
            set
            {
                _s_233_1 = value;
                OnPropertyChanged("s_233_1");
            }
        }
        public decimal? s_233_2
        {
            get { return _s_233_2; }
            set
            {
                _s_233_2 = value;
                OnPropertyChanged("s_233_2");
            }
        }
        public decimal? s_233_3
        {
            get { return _s_233_3; }
            set
            {
                _s_233_3 = value;
                OnPropertyChanged("s_233_3");
            }
        }
        /// <summary>
        /// The s_234 group keeps the 0 to 3 suffixes; each name again appears once in a getter
        /// field reference, once in a setter assignment and once in the notification literal.
        /// </summary>
        public decimal? s_234_0
        {
            get { return _s_234_0; }
            set
            {
                _s_234_0 = value;
                OnPropertyChanged("s_234_0");
            }
        }
        public decimal? s_234_1
        {
            get { return _s_234_1; }
            set
            {
                _s_234_1 = value;
                OnPropertyChanged("s_234_1");
            }
        }
        public decimal? s_234_2
        {
            get { return _s_234_2; }
            set
            {
                _s_234_2 = value;
                OnPropertyChanged("s_234_2");
            }
        }
        public decimal? s_234_3
        {
            get { return _s_234_3; }
            set
            {
                _s_234_3 = value;
                OnPropertyChanged("s_234_3");
            }
        }
        /// <summary>
        /// The s_235 group ends the 230 range.
        /// </summary>
        public decimal? s_235_0
        {
            get { return _s_235_0; }
            set
            {
                _s_235_0 = value;
                OnPropertyChanged("s_235_0");
            }
        }
        public decimal? s_235_1
        {
            get { return _s_235_1; }
            set
            {
                _s_235_1 = value;
                OnPropertyChanged("s_235_1");
            }
        }
        public decimal? s_235_2
        {
            get { return _s_235_2; }
            set
            {
                _s_235_2 = value;
                OnPropertyChanged("s_235_2");
            }
        }
        public decimal? s_235_3
        {
            get { return _s_235_3; }
            set
            {
                _s_235_3 = value;
                OnPropertyChanged("s_235_3");
            }
        }

        /// <summary>
        /// The s_321, s_322, s_331, s_332, s_334 and s_335 groups each declare suffixes 0 to 3,
        /// twenty-four properties in total.
        /// </summary>
        public decimal? s_321_0
        {
            get { return _s_321_0; }
            set
            {
                _s_321_0 = value;
                OnPropertyChanged("s_321_0");
            }
        }
        public decimal? s_321_1
        {
            get { return _s_321_1; }
            set
            {
                _s_321_1 = value;
                OnPropertyChanged("s_321_1");
            }
        }
        public decimal? s_321_2
        {
            get { return _s_321_2; }
            set
            {
                // Setting s_321_2 notifies only for that name; a listener showing a value computed
                // from several of these fields must also react to each of its inputs.
                _s_321_2 = value;
                OnPropertyChanged("s_321_2");
            }
        }
        public decimal? s_321_3
        {
            get { return _s_321_3; }
            set
            {
                _s_321_3 = value;
                OnPropertyChanged("s_321_3");
            }
        }
        public decimal? s_322_0
        {
            get { return _s_322_0; }
            set
            {
                _s_322_0 = value;
                OnPropertyChanged("s_322_0");
            }
        }
        public decimal? s_322_1
        {
            get { return _s_322_1; }
            set
            {
                _s_322_1 = value;
                OnPropertyChanged("s_322_1");
            }
        }
        public decimal? s_322_2
        {
            get { return _s_322_2; }
            set
            {
                _s_322_2 = value;
                OnPropertyChanged("s_322_2");
            }
        }
        public decimal? s_322_3
        {
            get { return _s_322_3; }
            set
            {
                _s_322_3 = value;
                OnPropertyChanged("s_322_3");
            }
        }
        /// <summary>
        /// The s_331 group starts the 330 range with the same four suffixes.
        /// </summary>
        public decimal? s_331_0
        {
            get { return _s_331_0; }
            set
            {
                _s_331_0 = value;
                OnPropertyChanged("s_331_0");
            }
        }
        public decimal? s_331_1
        {
            get { return _s_331_1; }
            set
            {
                _s_331_1 = value;
                OnPropertyChanged("s_331_1");
            }
        }
        public decimal? s_331_2
        {
            get { return _s_331_2; }
            set
            {
                _s_331_2 = value;
                OnPropertyChanged("s_331_2");
            }
        }
        public decimal? s_331_3
        {
            get { return _s_331_3; }
            set
            {
                _s_331_3 = value;
                OnPropertyChanged("s_331_3");
            }
        }
        public decimal? s_332_0
        {
            get { return _s_332_0; }
            set
            {
                _s_332_0 = value;
                OnPropertyChanged("s_332_0");
            }
        }
        public decimal? s_332_1
        {
            get { return _s_332_1; }
            set
            {
                _s_332_1 = value;
                OnPropertyChanged("s_332_1");
            }
        }
        public decimal? s_332_2
        {
            get { return _s_332_2; }
            set
            {
                _s_332_2 = value;
                OnPropertyChanged("s_332_2");
            }
        }
        public decimal? s_332_3
        {
            get { return _s_332_3; }
            set
            {
                _s_332_3 = value;
                OnPropertyChanged("s_332_3");
            }
        }
        /// <summary>
        /// The s_334 group follows s_332 with no s_333 group declared in between.
        /// </summary>
        public decimal? s_334_0
        {
            get { return _s_334_0; }
            set
            {
                _s_334_0 = value;
                OnPropertyChanged("s_334_0");
            }
        }
        public decimal? s_334_1
        {
            get { return _s_334_1; }
            set
            {
                _s_334_1 = value;
                OnPropertyChanged("s_334_1");
            }
        }
        public decimal? s_334_2
        {
            get { return _s_334_2; }
            set
            {
                _s_334_2 = value;
                OnPropertyChanged("s_334_2");
            }
        }
        public decimal? s_334_3
        {
            get { return _s_334_3; }
            set
            {
                _s_334_3 = value;
                OnPropertyChanged("s_334_3");
            }
        }
        /// <summary>
        /// The s_335 group closes the decimal groups with four suffixes.
        /// </summary>
        public decimal? s_335_0
        {
            get { return _s_335_0; }
            set
            {
                _s_335_0 = value;
                OnPropertyChanged("s_335_0");
            }
        }
        public decimal? s_335_1
        {
            get { return _s_335_1; }
            set
            {
                _s_335_1 = value;
                OnPropertyChanged("s_335_1");
            }
        }
        public decimal? s_335_2
        {
            get { return _s_335_2; }
            set
            {
                _s_335_2 = value;
                OnPropertyChanged("s_335_2");
            }
        }
        public decimal? s_335_3
        {
            get { return _s_335_3; }
            set
            {
                _s_335_3 = value;
                OnPropertyChanged("s_335_3");
            }
        }
        /// <summary>
        /// The s_341, s_342 and s_344 groups have only the suffixes 0 and 1.
        /// </summary>
        public decimal? s_341_0
        {
            get { return _s_341_0; }
            set
            {
                _s_341_0 = value;
                OnPropertyChanged("s_341_0");
            }
        }
        public decimal? s_341_1
        {
            get { return _s_341_1; }
            set
            {
                _s_341_1 = value;
                OnPropertyChanged("s_341_1");
            }
        }
        public decimal? s_342_0
        {
            get { return _s_342_0; }
            set
            {
                _s_342_0 = value;
                OnPropertyChanged("s_342_0");
            }
        }
        public decimal? s_342_1
        {
            get { return _s_342_1; }
            set
            {
                _s_342_1 = value;
                OnPropertyChanged("s_342_1");
            }
        }
        /// <summary>
        /// The s_344 group is the last decimal pair before the date and text fields that follow.
        /// </summary>
        public decimal? s_344_0
        {
            get { return _s_344_0; }
            set
            {
                _s_344_0 = value;
                OnPropertyChanged("s_344_0");
            }
        }
        public decimal? s_344_1
        {
            get { return _s_344_1; }
            set
            {
                _s_344_1 = value;
                OnPropertyChanged("s_344_1");
            }
        }
        /// <summary>
        /// This is a nullable DateTime, stored with whatever time of day and Kind the caller
        /// supplies. Nothing truncates it to a date, so two values on the same day at different
        /// times compare unequal.
        /// </summary>
        public DateTime? s_345_0
        {
            get { return _s_345_0; }
            set
            {
                // null is stored here as well, meaning no date at all, and s_345_0.HasValue is
                // false afterward.
                _s_345_0 = value;
                OnPropertyChanged("s_345_0");
            }
        }
        /// <summary>
        /// A string property: the reference is stored as given, including null, with no trimming,
        /// length limit or format check, so " a " keeps both spaces.
        /// </summary>
        public string s_345_1
        {
            get { return _s_345_1; }
            set
            {
                _s_345_1 = value;
                OnPropertyChanged("s_345_1");
            }
        }
        /// <summary>
        /// The s_351 pair has the same shape as s_345: a nullable DateTime at suffix 0 and a string
        /// at suffix 1.
        /// </summary>
        public DateTime? s_351_0
        {
            get { return _s_351_0; }
            set
            {
                _s_351_0 = value;
                OnPropertyChanged("s_351_0");
            }
        }
        /// <summary>
        /// Strings are immutable in .NET, so keeping the reference cannot let the caller change the
        /// stored text later.
        /// </summary>
        public string s_351_1
        {
            get { return _s_351_1; }
            set
            {
                _s_351_1 = value;
                OnPropertyChanged("s_351_1");
            }
        }

        /// <summary>
        /// s_361_0 and s_362_0 stand alone; no other suffix is declared for either of them.
        /// </summary>
        public decimal? s_361_0
        {
            get { return _s_361_0; }
            set
            {
                _s_361_0 = value;
                OnPropertyChanged("s_361_0");
            }
        }
        public decimal? s_362_0
        {
            get { return _s_362_0; }
            set
            {
                _s_362_0 = value;
                OnPropertyChanged("s_362_0");
            }
        }
        /// <summary>
        /// The s_371 to s_374 groups each declare the suffixes 0 and 1, eight properties in total.
        /// </summary>
        public decimal? s_371_0
        {
            get { return _s_371_0; }
            set
            {
                _s_371_0 = value;
                OnPropertyChanged("s_371_0");
            }
        }
        public decimal? s_371_1
        {
            get { return _s_371_1; }
            set
            {
                _s_371_1 = value;
                OnPropertyChanged("s_371_1");
            }
        }


        public decimal? s_372_0
        {
            get { return _s_372_0; }
            set
            {
                _s_372_0 = value;
                OnPropertyChanged("s_372_0");
            }
        }
        public decimal? s_372_1
        {
            get { return _s_372_1; }
            set
            {
                _s_372_1 = value;
                OnPropertyChanged("s_372_1");
            }
        }
        public decimal? s_373_0
        {
            get { return _s_373_0; }
            set
            {
                // Each pair member is set on its own, so writing s_373_0 raises no notification
                // for s_373_1.
                _s_373_0 = value;
                OnPropertyChanged("s_373_0");
            }
        }
        public decimal? s_373_1
        {
            get { return _s_373_1; }
            set
            {
                _s_373_1 = value;
                OnPropertyChanged("s_373_1");
            }
        }
        public decimal? s_374_0
        {
            get { return _s_374_0; }
            set
            {
                _s_374_0 = value;
                OnPropertyChanged("s_374_0");
            }
        }
        public decimal? s_374_1
        {
            get { return _s_374_1; }
            set
            {
                _s_374_1 = value;
                OnPropertyChanged("s_374_1");
            }
        }
        /// <summary>
        /// The s_501 names have three numeric parts. Those with middle part 0 are nullable DateTime
        /// values, and those with middle part 1 are strings, each with last parts 0 to 3.
        /// </summary>
        public DateTime? s_501_0_0
        {
            get { return _s_501_0_0; }
            set
            {
                _s_501_0_0 = value;
                OnPropertyChanged("s_501_0_0");
            }
        }
        public DateTime? s_501_0_1
        {
            get { return _s_501_0_1; }
            set
            {
                // Setting one date, for example s_501_0_1, leaves the other three dates and all
                // four s_501_1 strings untouched.
                _s_501_0_1 = value;
                OnPropertyChanged("s_501_0_1");
            }
        }
        public DateTime? s_501_0_2
        {
            get { return _s_501_0_2; }
            set
            {
                _s_501_0_2 = value;
                OnPropertyChanged("s_501_0_2");
            }
        }
        public DateTime? s_501_0_3
        {
            get { return _s_501_0_3; }
            set
            {
                _s_501_0_3 = value;
                OnPropertyChanged("s_501_0_3");
            }
        }
        /// <summary>
        /// The first of the four s_501 strings; like the s_345 and s_351 strings, it accepts null
        /// and any text unchanged.
        /// </summary>
        public string s_501_1_0
        {
            get { return _s_501_1_0; }
            set
            {
                _s_501_1_0 = value;
                OnPropertyChanged("s_501_1_0");
            }
        }
        public string s_501_1_1
        {
            get { return _s_501_1_1; }
            set
            {
                _s_501_1_1 = value;
                OnPropertyChanged("s_501_1_1");
            }
        }
        public string s_501_1_2
        {
            get { return _s_501_1_2; }
            set
            {
                _s_501_1_2 = value;
                OnPropertyChanged("s_501_1_2");
            }
        }
        public string s_501_1_3
        {
            get { return _s_501_1_3; }
            set
            {
                // The notification literal keeps all three numeric parts, so a binding must use
                // the full name "s_501_1_3".
                _s_501_1_3 = value;
                OnPropertyChanged("s_501_1_3");
            }
        }
        /// <summary>
        /// The s_122 group is declared after the s_501 fields rather than beside s_120 and s_121,
        /// and it has five properties with suffixes 0 to 4. Declaration order has no effect on
        /// binding or notification.
        /// </summary>
        public decimal? s_122_0
        {
            get { return _s_122_0; }
            set
            {
                _s_122_0 = value;
                OnPropertyChanged("s_122_0");
            }
        }
        public decimal? s_122_1
        {
            get { return _s_122_1; }
            set
            {
                _s_122_1 = value;
                OnPropertyChanged("s_122_1");
            }
        }
        public decimal? s_122_2
        {
            get { return _s_122_2; }
            set
            {
                _s_122_2 = value;
                OnPropertyChanged("s_122_2");
            }
        }
        public decimal? s_122_3
        {
            get { return _s_122_3; }
            set
            {
                _s_122_3 = value;
                OnPropertyChanged("s_122_3");
            }
        }
        /// <summary>
        /// The last wrapper in the file; like every property above, it only stores the value and
        /// announces its own name.
        /// </summary>
        public decimal? s_122_4
        {
            get { return _s_122_4; }
            set
            {
                _s_122_4 = value;
                OnPropertyChanged("s_122_4");
            }
        }

    }
}
