// Names that files of the DataView read without a using of their namespace.
// Code annotations are JetBrains.Annotations' attributes.
global using PublicAPIAttribute = JetBrains.Annotations.PublicAPIAttribute;
global using CanBeNullAttribute = JetBrains.Annotations.CanBeNullAttribute;
global using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
global using MustUseReturnValueAttribute = JetBrains.Annotations.MustUseReturnValueAttribute;
