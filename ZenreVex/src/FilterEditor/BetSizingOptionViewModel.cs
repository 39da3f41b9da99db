/*
 * Edits one BetSizingOption through bindable properties. SetModel copies the model's fields in and
 * wraps both ranges in new RangeViewModel objects. GetModel writes the fields back onto a
 * caller-supplied model and unwraps the ranges through their own GetModel. Each property setter
 * raises PropertyChanged. During editing, ToPot, InM, InBB and ToPrevAction behave as a single
 * choice: setting one to true clears the other three. While SetModel runs, the initEntity flag
 * turns that clearing off so stored values load as they are. AvailableActionTypes and
 * AvailableHandStages are plain lists with no change notification.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace ZenreVex.FilterEditor
{
	public partial class BetSizingOptionViewModel : ViewModelBase<BetSizingOption>
	{
	    /// <summary>
	    /// True only while SetModel runs. It stops the four unit setters from clearing each other,
	    /// so a stored model loads unchanged even if more than one of those flags is true.
	    /// </summary>
	    private bool initEntity;
	    private List<ActionTypes> availableActionTypes;
	    private List<HandStage> availableHandStages;
	    private string description;
	    private ActionTypes actionType;
	    private HandStage handStage;
	    private RangeViewModel amountToXrange;
	    private RangeViewModel effStacksizeToXrange;
	    private bool isAllin;
	    private bool isNotAllin;
	    private bool toPot;
	    private bool inM;
	    private bool inBB;
	    private bool toPrevAction;

	    public BetSizingOptionViewModel() : base(null)
	    {
	        
	    }

	    public override void SetModel(BetSizingOption model)
	    {
            // Set before any property is assigned. For example, a model with InBB and InM both
            // true keeps both, because setting InM here does not reset InBB.
            initEntity = true;

            Description = model.Description;
            ActionType = model.ActionType;
            HandStage = model.HandStage;
            // Each load builds new RangeViewModel wrappers, so bound views see the property itself
            // change rather than edits inside the old range objects.
            AmountToXRange = new RangeViewModel(model.AmountRange);
	        EffStacksizeToXRange = new RangeViewModel(model.StacksizeToXRange);
	        IsAllin = model.IsAllin;
	        IsNotAllin = model.NotAllin;
	        InBB = model.InBB;
	        InM = model.InM;
	        ToPot = model.ToPot;
	        ToPrevAction = model.ToPrevAction;

	        // Reset once every field is loaded, so later edits enforce the single-choice rule
	        // among ToPot, InM, InBB and ToPrevAction.
	        initEntity = false;
	    }

	    /// <summary>
	    /// Mutates and returns the passed instance rather than creating one. Both range properties
	    /// must already hold RangeViewModel objects, which SetModel provides, because GetModel is
	    /// called on them.
	    /// </summary>
	    public override BetSizingOption GetModel(BetSizingOption model)
	    {
	        model.ActionType = ActionType;
	        model.HandStage = HandStage;
	        model.Description = Description;
	        model.AmountRange = AmountToXRange.GetModel();
	        model.StacksizeToXRange = EffStacksizeToXRange.GetModel();
	        model.IsAllin = IsAllin;
	        model.NotAllin = IsNotAllin;
	        model.InBB = InBB;
	        model.InM = InM;
	        model.ToPot = ToPot;
	        model.ToPrevAction = ToPrevAction;

	        return model;
	    }

        /// <summary>
        /// Raises no PropertyChanged, so replacing this list after the view has bound to it does
        /// not refresh the view.
        /// </summary>
        public List<ActionTypes> AvailableActionTypes
        {
            get { return availableActionTypes; }
            set { availableActionTypes = value; }
        }

        public List<HandStage> AvailableHandStages
        {
            get { return availableHandStages; }
            set { availableHandStages = value; }
        }

	    public string Description
	    {
	        get { return description; }
	        set
	        {
	            description = value;
	            RaisePropertyChanged(nameof(Description));
	        }
	    }

	    public ActionTypes ActionType
	    {
	        get { return actionType; }
	        set
	        {
	            actionType = value;
	            RaisePropertyChanged(nameof(ActionType));
	        }
	    }

	    public HandStage HandStage
	    {
	        get { return handStage; }
	        set
	        {
	            handStage = value;
	            RaisePropertyChanged(nameof(HandStage));
	        }
	    }

	    public RangeViewModel AmountToXRange
	    {
	        get { return amountToXrange; }
	        set
	        {
	            amountToXrange = value;
	            RaisePropertyChanged(nameof(AmountToXRange));
	        }
	    }

	    public RangeViewModel EffStacksizeToXRange
	    {
	        get { return effStacksizeToXrange; }
	        set
	        {
	            effStacksizeToXrange = value;
	            RaisePropertyChanged(nameof(EffStacksizeToXRange));
	        }
	    }

	    public bool IsAllin
	    {
	        get { return isAllin; }
	        set
	        {
	            isAllin = value;
	            RaisePropertyChanged(nameof(IsAllin));
	        }
	    }

	    public bool IsNotAllin
	    {
	        get { return isNotAllin; }
	        set
	        {
	            isNotAllin = value;
	            RaisePropertyChanged(nameof(IsNotAllin));
	        }
	    }

	    public bool ToPot
	    {
	        get { return toPot; }
	        set
	        {
	            toPot = value;
	            RaisePropertyChanged(nameof(ToPot));
	            // Setting this to true outside loading clears InBB, InM and ToPrevAction. Those
	            // setters receive false, so they clear nothing further and the chain stops after
	            // one level. Setting it to false clears nothing, so all four flags can end up
	            // false.
	            if (!initEntity && value)
	            {
	                InBB = false;
                    InM = false;
                    ToPrevAction = false;
	            }
	        }
	    }

	    public bool InM
	    {
	        get { return inM; }
	        set
	        {
	            inM = value;
	            RaisePropertyChanged(nameof(InM));
	            // Follows the same rule as ToPot: true clears the other three unit flags, and
	            // false leaves them untouched.
	            if (!initEntity && value)
	            {
	                InBB = false;
	                ToPot = false;
	                ToPrevAction = false;
	            }
	        }
	    }

	    public bool InBB
	    {
	        get { return inBB; }
	        set
	        {
	            inBB = value;
	            RaisePropertyChanged(nameof(InBB));
	            if (!initEntity && value)
	            {
	                InM = false;
	                ToPot = false;
                    ToPrevAction = false;
	            }
	        }
	    }

        public bool ToPrevAction
	    {
	        get { return toPrevAction; }
	        set
	        {
	            toPrevAction = value;
	            RaisePropertyChanged(nameof(ToPrevAction));
	            if (!initEntity && value)
	            {
	                InBB = false;
	                ToPot = false;
                    InM = false;
	            }
	        }
	    }
    }
}
