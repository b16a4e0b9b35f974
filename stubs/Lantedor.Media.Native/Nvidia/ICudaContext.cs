// Stand-in for the platform's CUDA wrapper (Lantedor.Nvidia): a CUDA context on one GPU.
namespace Lantedor.Nvidia
{
    public interface ICudaContext
    {
        /// <summary>Gives the context back; it is destroyed with its last user.</summary>
        void Release();
    }
}
