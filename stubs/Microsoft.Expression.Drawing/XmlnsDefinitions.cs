// Stand-in for the Blend SDK's Microsoft.Expression.Drawing: maps the XAML namespace
// http://schemas.microsoft.com/expression/2010/drawing (prefix "ed") to the shape and unit types.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Media")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/drawing", "ed")]
