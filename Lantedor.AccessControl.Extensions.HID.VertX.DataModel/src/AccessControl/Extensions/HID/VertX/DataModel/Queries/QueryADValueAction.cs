using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Actions;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Queries
{
	/// <summary>
	/// This object represents the information which needs to be queried
	/// from a specified board (interface, address).
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlRoot("VertXADValueQuery")]
	public class QueryADValueAction : VertXSpecificAction
	{
		#region Fields

		/// <summary>
		/// Backs both QueryData and Query, so changes through either are seen by the other.
		/// </summary>
		private List<InterfaceAndAddress> m_lstQueryData = new List<InterfaceAndAddress>();

		#endregion

		#region Property

		internal override VertXSpecificActionType ActionType
		{
			get { return VertXSpecificActionType.QUERYADVALUE; }
		}

		/// <summary>
		/// List of queries to get A/D values.
		/// </summary>
		[System.Xml.Serialization.XmlElement("QueryData")]
		public InterfaceAndAddress[] QueryData
		{
			// Returns a copy; changing the array does not change the query list.
			get { return m_lstQueryData.ToArray(); }
			// XML deserialization goes through this setter. It replaces the contents of the
			// current list in place, and a null value throws.
			set
			{
				m_lstQueryData.Clear();
				m_lstQueryData.AddRange(value);
			}
		}

		/// <summary>
		/// List of queries to get A/D values.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public List<InterfaceAndAddress> Query
		{
			// Setting this swaps out the list object itself; a null value makes QueryData throw.
			get { return m_lstQueryData; }
			set { m_lstQueryData = value; }
		}

		#endregion

		#region Ctor/Dtor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public QueryADValueAction()
		{
        }

		#endregion
		#region Internal Structures

		/// <summary>
		/// This structure is used to serialize interfaceID, address and board type.
		/// An interface ID which is unique to a board type and
		/// an address which is also unique to a board type.
		/// </summary>
		[System.Serializable]
		[System.Xml.Serialization.XmlRoot("InterfaceAndAddress")]
		public class InterfaceAndAddress
		{
			#region Fields
			/// <summary>
			/// Serialized only as an integer through BoardTypeForXml. Any integer is accepted back,
			/// even one with no named board type.
			/// </summary>
			private BoardType m_eBoardType;
			private int m_nInterfaceID;
			private ushort m_usAddress;
			#endregion

			#region Property

			/// <summary>
			/// Serializing property for serializing
			/// Converts the enum to its integer representation
			/// </summary>
			[System.Xml.Serialization.XmlElement("BoardType")]
			public int BoardTypeForXml
			{
				get
				{
					// The enum is written as its number, so renumbering BoardType changes the
					// meaning of stored XML.
					return (int)m_eBoardType;
				}
				set
				{
					m_eBoardType = (BoardType)value;
				}
			}
			
            /// <summary>
			/// BoardType associated to this query
			/// </summary>
			[System.Xml.Serialization.XmlIgnore]
			public BoardType InterfaceType
			{
				get { return m_eBoardType; }
			}

			/// <summary>
			/// InterfaceID associated to this query
			/// </summary>
			[System.Xml.Serialization.XmlElement("InterfaceID")]
			public int InterfaceID
			{
                get { return m_nInterfaceID; }
                set { m_nInterfaceID = value; }
			}

			/// <summary>
			/// Address of the board to query
			/// </summary>
			[System.Xml.Serialization.XmlElement("Address")]
			public ushort Address
			{
				get { return m_usAddress; }
				set { m_usAddress = value; } 
			}
			#endregion

			#region Public Methods
			/// <summary>
			/// Default constructor.
			/// </summary>
			public InterfaceAndAddress()
			{
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			public InterfaceAndAddress(BoardType eBoardType, int nInterfaceID, ushort usAddress)
			{
				m_eBoardType = eBoardType;
				m_nInterfaceID = nInterfaceID;
				m_usAddress = usAddress;
			}
			#endregion
		}
		#endregion
    }
}
