// Stand-in for the host platform's icon template of a shown datum: here a shape given as path data.
namespace Lantedor.Platform.Correlation.Helpers
{
    public sealed class IconTemplate
    {
        private IconTemplate(string shapeData) => ShapeData = shapeData;

        public string ShapeData { get; }

        public static IconTemplate BuildShapeTemplate(string shapeData) => new IconTemplate(shapeData);
    }
}
