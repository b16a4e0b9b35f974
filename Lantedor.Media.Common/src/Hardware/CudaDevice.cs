/*
 * Wraps an integer GPU device index in a serializable value type, where -1 marks no device and
 * FromIdentifier accepts only non-negative indices; equality, hashing and ToString all derive from
 * that single index.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    [DataContract]
    public readonly struct CudaDevice : IEquatable<CudaDevice>
    {
        public static readonly CudaDevice None = new CudaDevice(-1);
        /// <summary>
        /// default(CudaDevice) holds 0, so it equals First, not None.
        /// </summary>
        public static readonly CudaDevice First = new CudaDevice(0);

        [DataMember]
        private readonly int m_device;

        private CudaDevice(int device)
        {
            m_device = device;
        }

        public int GetIdentifier() => m_device;

        public override bool Equals(object obj) => obj is CudaDevice cudaDevice && this.Equals(cudaDevice);

        public override int GetHashCode() => m_device.GetHashCode();

        public bool Equals(CudaDevice other) => other.m_device == m_device;

        public override string ToString() => this != None ? $"Device #{m_device}" : "No Device";

        /// <summary>
        /// This resolves to the static object.Equals, which boxes both values and reaches the
        /// Equals(object) override.
        /// </summary>
        public static bool operator ==(CudaDevice one, CudaDevice two) => Equals(one, two);

        public static bool operator !=(CudaDevice one, CudaDevice two) => !Equals(one, two);

        public static CudaDevice FromIdentifier(int id)
        {
            if (id < 0) throw new ArgumentException($"{nameof(id)} must be greater or equal to 0.");
            return new CudaDevice(id);
        }
    }
}
