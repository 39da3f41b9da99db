/*
 * SetModel copies a PreferedSeatOption's table size and preferred seat into bindable properties,
 * and GetModel copies them back. Each setter raises a change on every set, even with the same
 * value.
 */
using Common;
using ZenreVex.Config;

namespace ZenreVex.InfoUpdaters
{
    /// <summary>
    /// Edits the seat the hero prefers at tables of one size.
    /// </summary>
    public class PreferedSeatOptionViewModel : ViewModelBase<PreferedSeatOption>
    {
        private int _tableSize;
        private int _preferedSeat;

        public PreferedSeatOptionViewModel(PreferedSeatOption model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public int TableSize
        {
            get => _tableSize;
            set
            {
                _tableSize = value;
                RaisePropertyChanged();
            }
        }

        public int PreferedSeat
        {
            get => _preferedSeat;
            set
            {
                _preferedSeat = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This goes through the setters, so loading a model raises both changes.
        /// </summary>
        public override void SetModel(PreferedSeatOption model)
        {
            TableSize = model.TableSize;
            PreferedSeat = model.PreferedSeat;
        }

        /// <summary>
        /// Writes into the given model and returns that same instance, with the values as they
        /// stand.
        /// </summary>
        public override PreferedSeatOption GetModel(PreferedSeatOption model)
        {
            model.TableSize = TableSize;
            model.PreferedSeat = PreferedSeat;
            return model;
        }
    }
}
