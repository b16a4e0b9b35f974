using System;
using Lantedor.Memory;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Definition of a common interface which manage Direct3D9 surfaces.
    /// </summary>
    public interface ID3DSurface
        : IDisposable
    {
        /// <summary>
        /// Gets the width, in pixels, of the surface.
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Gets the height, in pixels, of the surface.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Gets a direct3d shared handle to the texture used to create the surface if this surface was created with usage=0
        /// </summary>
        IntPtr SharedHandle
        {
            // Only surfaces created from a texture with usage 0 have a shared handle.
            get;
        }

        /// <summary>
        /// Gets the pointer to the Direct3DTexture9 associated to this surface. Always null if the current surface is created on an IDirect3DSurface9
        /// </summary>
        IntPtr TexturePointer { get; }

        /// <summary>
        /// Gets the pointer to the managed Direct3DSurface9 associated to this surface. Always be not null.
        /// </summary>
        IntPtr SurfacePointer { get; }

        /// <summary>
        /// Gets the pointer to the managed Direct3DDevice9 associated to the creation of this surface.
        /// </summary>
        IntPtr CreationDevicePointer { get; }

        /// <summary>
        /// Copies the content of this surface to another surface.
        /// </summary>
        /// <param name="destination">The destination surface.</param>
        void CopyTo(ID3DSurface destination);


        /// <summary>
        /// Copies the surface to a buffer.
        /// </summary>
        /// <param name="buffer">A buffer.</param>
        /// <param name="size">The destination buffer size.</param>
        void CopyTo(IntPtr buffer, int size);
    }
}
