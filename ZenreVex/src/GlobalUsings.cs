// ZenreVex.Common.Range meets System.Range wherever both namespaces are imported; the program means its own.
global using Range = ZenreVex.Common.Range;
