// Plain stand-in for the SolidWorks host's interop (SolidWorks.Interop.sldworks), which no registry
// serves: the boundary-representation and tessellation interfaces. The stand-in's bodies are
// triangles only, so nothing here is implemented by it.
namespace SolidWorks.Interop.sldworks
{
    public interface ITessellation
    {
        bool NeedFaceFacetMap { get; set; }
        bool ImprovedQuality { get; set; }
        int MatchType { get; set; }
        bool Tessellate();
        dynamic GetFaceFacets(object face);
        dynamic GetFacetFins(int facetId);
        dynamic GetFinVertices(int finId);
        dynamic GetVertexPoint(int vertexId);
    }

    public interface EnumLoops2
    {
        void Next(int count, out Loop2 loop, ref int fetched);
    }

    public interface Loop2
    {
        dynamic GetCoEdges();
        bool IsOuter();
    }

    public interface CoEdge
    {
        IEdge GetEdge();
        bool GetSense();
    }

    public interface IEdge
    {
        ICurve GetCurve();
        object GetStartVertex();
        object GetEndVertex();
        bool EdgeInFaceSense(IFace2 face);
    }

    public interface IVertex
    {
        dynamic GetPoint();
    }

    public interface ICurve
    {
        int Identity();
        dynamic GetEllipseParams();
        dynamic CircleParams { get; }
    }

    public interface ISurface
    {
        int Identity();
        dynamic PlaneParams { get; }
        dynamic CylinderParams { get; }
        dynamic ConeParams { get; }
    }
}
