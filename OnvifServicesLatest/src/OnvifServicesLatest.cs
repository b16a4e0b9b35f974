/*
 * Declares the enumerations that XmlSerializer converts to and from the text values of ONVIF
 * schema types and of one WS-Addressing type, so messages carry each setting as a fixed token
 * rather than a number. Each enum takes its XML type name and namespace from XmlType, and all but
 * ItemsChoiceType also carry an XmlRoot naming them as a root element. The serializer writes a
 * member's name as its text unless an XmlEnum attribute supplies another string, and on reading it
 * matches that text exactly, case included, throwing for text that matches no member. No member
 * sets an explicit number, so values run 0, 1, 2 in declaration order, and the first member is
 * what any unassigned field of that type holds.
 */
namespace OnvifServicesLatest {


    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2005/08/addressing")]
    [global::System.Xml.Serialization.XmlRootAttribute("RelationshipType", Namespace="http://www.w3.org/2005/08/addressing", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum RelationshipType {
        /// <summary>
        /// The wire text is the full WS-Addressing reply URI, which cannot be a C# identifier, so
        /// XmlEnum ties it to the flattened member name; as the sole member it is also value 0, the
        /// default of every unassigned field of this type.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("http://www.w3.org/2005/08/addressing/reply")]
        httpwwww3org200508addressingreply,
    }
    
    /// <summary>
    /// IncludeInSchema=false keeps this enum out of schemas exported from these types, and unlike
    /// the others it has no XmlRoot.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema", IncludeInSchema=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum ItemsChoiceType {
        
        /// <summary>
        /// No member here has XmlEnum, so the text read or written is exactly Event, Extension, PTZ
        /// or VideoAnalytics; renaming a member changes the accepted text as well.
        /// </summary>
        Event,
        
        Extension,
        
        PTZ,
        
        VideoAnalytics,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("MoveStatus", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum MoveStatus {
        
        /// <summary>
        /// IDLE is 0, so a MoveStatus field that is never assigned reports IDLE rather than
        /// UNKNOWN; the upper-case names are the exact wire tokens.
        /// </summary>
        IDLE,
        
        MOVING,
        
        UNKNOWN,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("RotateMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum RotateMode {
        
        /// <summary>
        /// OFF is first and thus value 0 and the default; inserting a member above it would shift
        /// the numbers behind every later member and change what unassigned fields hold.
        /// </summary>
        OFF,
        
        ON,
        
        AUTO,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ReverseMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum ReverseMode {
        
        /// <summary>
        /// The first three tokens match RotateMode and also sit at 0, 1 and 2, so a numeric cast
        /// such as (ReverseMode)RotateMode.AUTO gives AUTO; Extended at 3 has no counterpart in
        /// RotateMode.
        /// </summary>
        OFF,
        
        ON,
        
        AUTO,
        
        Extended,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ToneCompensationMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum ToneCompensationMode {
        
        /// <summary>
        /// OFF, ON and AUTO hold 0, 1 and 2 here, the same numbers as in RotateMode.
        /// </summary>
        OFF,
        
        ON,
        
        AUTO,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("IrCutFilterMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum IrCutFilterMode {
        
        /// <summary>
        /// Unlike the neighbouring mode enums, ON comes before OFF, so ON is 0 and the default
        /// here; a numeric cast of RotateMode.OFF (0) to this type yields ON, so convert between
        /// these types by name, not by number.
        /// </summary>
        ON,
        
        OFF,
        
        AUTO,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("WideDynamicMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum WideDynamicMode {
        
        /// <summary>
        /// Only OFF and ON exist, so text such as AUTO that the other mode enums accept fails to
        /// deserialize into this type.
        /// </summary>
        OFF,
        
        ON,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("WhiteBalanceMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum WhiteBalanceMode {
        
        /// <summary>
        /// AUTO is 0 and therefore the value of an unassigned field, not MANUAL.
        /// </summary>
        AUTO,
        
        MANUAL,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PTZPresetTourDirection", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum PTZPresetTourDirection {
        
        /// <summary>
        /// Forward is 0 and the default; Extended is matched as the literal text Extended.
        /// </summary>
        Forward,
        
        Backward,
        
        Extended,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PTZPresetTourOperation", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum PTZPresetTourOperation {
        
        /// <summary>
        /// Start is 0, so an operation field left unassigned serializes as Start.
        /// </summary>
        Start,
        
        Stop,
        
        Pause,
        
        Extended,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PTZPresetTourState", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum PTZPresetTourState {
        
        /// <summary>
        /// Idle is 0 and the default; the mixed-case names such as Touring must match the XML text
        /// exactly.
        /// </summary>
        Idle,
        
        Touring,
        
        Paused,
        
        Extended,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("VideoEncoding", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum VideoEncoding {
        
        /// <summary>
        /// Only JPEG, MPEG4 and H264 exist here; the text H265, which VideoEncodingMimeNames
        /// accepts, fails to deserialize into this type.
        /// </summary>
        JPEG,
        
        MPEG4,
        
        H264,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("VideoEncodingMimeNames", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum VideoEncodingMimeNames {
        
        JPEG,
        
        /// <summary>
        /// A hyphen cannot appear in a C# identifier, so XmlEnum maps member MPV4ES to the text
        /// MPV4-ES; writing emits the hyphenated form and reading accepts only that form, not
        /// MPV4ES.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("MPV4-ES")]
        MPV4ES,
        
        /// <summary>
        /// H264 and H265 carry no XmlEnum and travel as their own names.
        /// </summary>
        H264,
        
        H265,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("VideoEncodingProfiles", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum VideoEncodingProfiles {
        
        /// <summary>
        /// Seven values numbered 0 to 6 in this order, so Main is 3 and High is 6; the MPEG-4 names
        /// here are spelt out, whereas Mpeg4Profile uses the short forms SP and ASP, so text from
        /// one type does not parse into the other.
        /// </summary>
        Simple,
        
        AdvancedSimple,
        
        Baseline,
        
        Main,
        
        Main10,
        
        Extended,
        
        High,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("Mpeg4Profile", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum Mpeg4Profile {
        
        /// <summary>
        /// SP is 0 and ASP is 1.
        /// </summary>
        SP,
        
        ASP,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("TrackType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum TrackType {
        
        /// <summary>
        /// Video is 0 and the default; Extended is matched as the literal text Extended.
        /// </summary>
        Video,
        
        Audio,
        
        Metadata,
        
        Extended,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("TransportProtocol", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum TransportProtocol {
        
        /// <summary>
        /// UDP is 0, TCP 1, RTSP 2 and HTTP 3; NetworkProtocolType also has HTTP and RTSP, but
        /// there HTTP is 0, so converting between the two by number maps TransportProtocol.HTTP (3)
        /// to no defined member, while converting by name works for both shared tokens.
        /// </summary>
        UDP,
        
        TCP,
        
        RTSP,
        
        HTTP,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("StreamType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum StreamType {
        
        /// <summary>
        /// XmlEnum supplies the hyphenated texts RTP-Unicast and RTP-Multicast; Enum.Parse ignores
        /// XmlEnum and would reject that text, so only XmlSerializer applies this mapping.
        /// </summary>
        [global::System.Xml.Serialization.XmlEnumAttribute("RTP-Unicast")]
        RTPUnicast,
        
        [global::System.Xml.Serialization.XmlEnumAttribute("RTP-Multicast")]
        RTPMulticast,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("RelayMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum RelayMode {
        
        /// <summary>
        /// Monostable is 0 and the default.
        /// </summary>
        Monostable,
        
        Bistable,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("RelayIdleState", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum RelayIdleState {
        
        /// <summary>
        /// The lower-case names are the exact wire texts; capitalising a member would change the
        /// text written and make the lower-case form fail on reading.
        /// </summary>
        closed,
        
        open,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("RelayLogicalState", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum RelayLogicalState {
        
        /// <summary>
        /// active is 0, so an unassigned field holds active, not inactive.
        /// </summary>
        active,
        
        inactive,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("SystemLogType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum SystemLogType {
        
        /// <summary>
        /// System is 0 and the default; the member name System is also its wire text.
        /// </summary>
        System,
        
        Access,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("NetworkProtocolType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum NetworkProtocolType {
        
        /// <summary>
        /// HTTP is 0, HTTPS 1 and RTSP 2.
        /// </summary>
        HTTP,
        
        HTTPS,
        
        RTSP,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("NetworkHostType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum NetworkHostType {
        
        /// <summary>
        /// IPv4 is 0 and the default; matching is case-sensitive, so text such as ipv4 or dns fails
        /// to deserialize.
        /// </summary>
        IPv4,
        
        IPv6,
        
        DNS,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("UserLevel", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum UserLevel {
        
        /// <summary>
        /// Administrator is 0, so an unassigned UserLevel field holds Administrator rather than
        /// Anonymous; Anonymous is 3 and Extended is 4.
        /// </summary>
        Administrator,
        
        Operator,
        
        User,
        
        Anonymous,
        
        Extended,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("PropertyOperation", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum PropertyOperation {
        
        /// <summary>
        /// Initialized is 0, so an unassigned field serializes as Initialized.
        /// </summary>
        Initialized,
        
        Deleted,
        
        Changed,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("OSDType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum OSDType {
        
        /// <summary>
        /// Text is 0 and the default; Extended is matched as the literal text Extended.
        /// </summary>
        Text,
        
        Image,
        
        Extended,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ReceiverState", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum ReceiverState {
        
        /// <summary>
        /// NotConnected is 0 and Unknown is 3, so an unassigned field reads as NotConnected, not
        /// Unknown.
        /// </summary>
        NotConnected,
        
        Connecting,
        
        Connected,
        
        Unknown,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ReceiverMode", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum ReceiverMode {
        
        /// <summary>
        /// AutoConnect is 0 and the default; this enum repeats the Unknown token of ReceiverState,
        /// but as a separate type with its own numbering.
        /// </summary>
        AutoConnect,
        
        AlwaysConnect,
        
        NeverConnect,
        
        Unknown,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("SetDateTimeType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum SetDateTimeType {
        
        /// <summary>
        /// Manual is 0 and the default; NTP is written in upper case exactly as named.
        /// </summary>
        Manual,
        
        NTP,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ScopeDefinition", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum ScopeDefinition {
        
        /// <summary>
        /// Fixed is 0 and Configurable is 1.
        /// </summary>
        Fixed,
        
        Configurable,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("SearchState", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum SearchState {
        
        /// <summary>
        /// Queued is 0 and Unknown is last at 3, so an unassigned field reads as Queued.
        /// </summary>
        Queued,
        
        Searching,
        
        Completed,
        
        Unknown,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("MetadataCompressionType", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum MetadataCompressionType {
        
        /// <summary>
        /// None is 0, so an unassigned field holds None rather than GZIP or EXI.
        /// </summary>
        None,
        
        GZIP,
        
        EXI,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("RecordingStatus", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum RecordingStatus {
        
        /// <summary>
        /// Six values numbered 0 to 5 in this order, with Initiated as the default and Unknown at
        /// 5.
        /// </summary>
        Initiated,
        
        Recording,
        
        Stopped,
        
        Removing,
        
        Removed,
        
        Unknown,
    }
    
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    [global::System.Xml.Serialization.XmlRootAttribute("ModeOfOperation", Namespace="http://www.onvif.org/ver10/schema", IsNullable=false)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
    [System.SerializableAttribute()]
    public enum ModeOfOperation {
        
        /// <summary>
        /// Idle is 0 and the default; Unknown is 2.
        /// </summary>
        Idle,
        
        Active,
        
        Unknown,
    }
}
