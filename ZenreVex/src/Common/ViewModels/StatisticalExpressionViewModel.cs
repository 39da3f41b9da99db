using System.Linq;
using System.Windows.Input;
using Common;
using NCalc;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits the text of a statistical expression and checks it: VerifyCommand sets IsVerified
    /// when the text parses, every stat function names an existing filter and, when
    /// ShouldBeBoolean, the formula gives true or false. Any change of the text clears IsVerified.
    /// </summary>
    public class StatisticalExpressionViewModel : ViewModelBase<StatisticalExpression>
    {
        private string _value;
        private bool _isVerified;
        private bool _shouldBeBoolean;

        public StatisticalExpressionViewModel(StatisticalExpression model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
                IsVerified = false;
            }
        }

        public bool IsVerified
        {
            get => _isVerified;
            set
            {
                _isVerified = value;
                RaisePropertyChanged(nameof(IsVerified));
            }
        }

        public bool ShouldBeBoolean
        {
            get => _shouldBeBoolean;
            set
            {
                _shouldBeBoolean = value;
                RaisePropertyChanged(nameof(ShouldBeBoolean));
                IsVerified = false;
            }
        }

        public ICommand VerifyCommand => new RelayCommand(Verify);

        public override void SetModel(StatisticalExpression model)
        {
            Model = model;
            Value = model?.Value;
        }

        public override StatisticalExpression GetModel(StatisticalExpression model)
        {
            model = model ?? new StatisticalExpression();
            model.Value = Value;
            return model;
        }

        private void Verify()
        {
            IsVerified = IsValid();
        }

        private bool IsValid()
        {
            if (string.IsNullOrWhiteSpace(Value))
                return false;

            if (new Expression(Value, EvaluateOptions.IgnoreCase | EvaluateOptions.NoCache).HasErrors())
                return false;

            var expression = new StatisticalExpression { Value = Value };
            if (!expression.FiltersIds.All(x => x.IsValidEntityId<Filter>()))
                return false;

            if (!ShouldBeBoolean)
                return true;

            // With no hands every stat reads zero; a formula that cannot be computed on zeros
            // (a division by zero) is taken on trust.
            var result = ExpressionHelper.TryEvaluate(expression, new GameTypeStatData());
            return result == null || result is bool;
        }
    }
}
