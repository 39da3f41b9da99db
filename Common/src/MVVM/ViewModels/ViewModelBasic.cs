namespace Common.MVVM.ViewModels
{
    /// <summary>
    /// A view model that edits its model in place: SetModel fills the view model from the model,
    /// ApplyChanges writes the edits back into Model.
    /// </summary>
    public abstract class ViewModelBasic<T> : ViewModelBase
    {
        public T Model { get; protected set; }

        public abstract void SetModel(T model);

        public abstract void ApplyChanges();

        public override object GetModelBase()
        {
            return Model;
        }
    }
}
