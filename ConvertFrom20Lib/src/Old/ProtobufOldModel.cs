using ProtoBuf.Meta;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// The protobuf model that reads what version 2.0 saved. It is kept apart from
    /// RuntimeTypeModel.Default, which holds the current contracts.
    /// </summary>
    public static class ProtobufOldModel
    {
        public static readonly RuntimeTypeModel Model = CreateModel();

        private static RuntimeTypeModel CreateModel()
        {
            var model = RuntimeTypeModel.Create();
            model.Add(typeof(Filter), true);
            return model;
        }
    }
}
