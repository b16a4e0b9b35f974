namespace OnvifServicesLatest {

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ExposureOptions {
    private ExposureMode[] modeField;

    private ExposurePriority[] priorityField;

    private FloatRange minExposureTimeField;

    private FloatRange maxExposureTimeField;

    private FloatRange minGainField;

    private FloatRange maxGainField;

    private FloatRange minIrisField;

    private FloatRange maxIrisField;

    private FloatRange exposureTimeField;

    private FloatRange gainField;

    private FloatRange irisField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public ExposureMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute("Priority")]
    public ExposurePriority[] Priority {
      get {
        return this.priorityField;
      }
      set {
        this.priorityField = value;
      }
    }

    public FloatRange MinExposureTime {
      get {
        return this.minExposureTimeField;
      }
      set {
        this.minExposureTimeField = value;
      }
    }

    public FloatRange MaxExposureTime {
      get {
        return this.maxExposureTimeField;
      }
      set {
        this.maxExposureTimeField = value;
      }
    }

    public FloatRange MinGain {
      get {
        return this.minGainField;
      }
      set {
        this.minGainField = value;
      }
    }

    public FloatRange MaxGain {
      get {
        return this.maxGainField;
      }
      set {
        this.maxGainField = value;
      }
    }

    public FloatRange MinIris {
      get {
        return this.minIrisField;
      }
      set {
        this.minIrisField = value;
      }
    }

    public FloatRange MaxIris {
      get {
        return this.maxIrisField;
      }
      set {
        this.maxIrisField = value;
      }
    }

    public FloatRange ExposureTime {
      get {
        return this.exposureTimeField;
      }
      set {
        this.exposureTimeField = value;
      }
    }

    public FloatRange Gain {
      get {
        return this.gainField;
      }
      set {
        this.gainField = value;
      }
    }

    public FloatRange Iris {
      get {
        return this.irisField;
      }
      set {
        this.irisField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class FocusOptions {
    private AutoFocusMode[] autoFocusModesField;

    private FloatRange defaultSpeedField;

    private FloatRange nearLimitField;

    private FloatRange farLimitField;

    [System.Xml.Serialization.XmlElementAttribute("AutoFocusModes")]
    public AutoFocusMode[] AutoFocusModes {
      get {
        return this.autoFocusModesField;
      }
      set {
        this.autoFocusModesField = value;
      }
    }

    public FloatRange DefaultSpeed {
      get {
        return this.defaultSpeedField;
      }
      set {
        this.defaultSpeedField = value;
      }
    }

    public FloatRange NearLimit {
      get {
        return this.nearLimitField;
      }
      set {
        this.nearLimitField = value;
      }
    }

    public FloatRange FarLimit {
      get {
        return this.farLimitField;
      }
      set {
        this.farLimitField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class WideDynamicRangeOptions {
    private WideDynamicMode[] modeField;

    private FloatRange levelField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public WideDynamicMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    public FloatRange Level {
      get {
        return this.levelField;
      }
      set {
        this.levelField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class WhiteBalanceOptions {
    private WhiteBalanceMode[] modeField;

    private FloatRange yrGainField;

    private FloatRange ybGainField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public WhiteBalanceMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    public FloatRange YrGain {
      get {
        return this.yrGainField;
      }
      set {
        this.yrGainField = value;
      }
    }

    public FloatRange YbGain {
      get {
        return this.ybGainField;
      }
      set {
        this.ybGainField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class FocusMove {
    private AbsoluteFocus absoluteField;

    private RelativeFocus relativeField;

    private ContinuousFocus continuousField;

    public AbsoluteFocus Absolute {
      get {
        return this.absoluteField;
      }
      set {
        this.absoluteField = value;
      }
    }

    public RelativeFocus Relative {
      get {
        return this.relativeField;
      }
      set {
        this.relativeField = value;
      }
    }

    public ContinuousFocus Continuous {
      get {
        return this.continuousField;
      }
      set {
        this.continuousField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class AbsoluteFocus {
    private float positionField;

    private float speedField;

    private bool speedFieldSpecified;

    public float Position {
      get {
        return this.positionField;
      }
      set {
        this.positionField = value;
      }
    }

    public float Speed {
      get {
        return this.speedField;
      }
      set {
        this.speedField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SpeedSpecified {
      get {
        return this.speedFieldSpecified;
      }
      set {
        this.speedFieldSpecified = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class RelativeFocus {
    private float distanceField;

    private float speedField;

    private bool speedFieldSpecified;

    public float Distance {
      get {
        return this.distanceField;
      }
      set {
        this.distanceField = value;
      }
    }

    public float Speed {
      get {
        return this.speedField;
      }
      set {
        this.speedField = value;
      }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SpeedSpecified {
      get {
        return this.speedFieldSpecified;
      }
      set {
        this.speedFieldSpecified = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ContinuousFocus {
    private float speedField;

    public float Speed {
      get {
        return this.speedField;
      }
      set {
        this.speedField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class MoveOptions {
    private AbsoluteFocusOptions absoluteField;

    private RelativeFocusOptions relativeField;

    private ContinuousFocusOptions continuousField;

    public AbsoluteFocusOptions Absolute {
      get {
        return this.absoluteField;
      }
      set {
        this.absoluteField = value;
      }
    }

    public RelativeFocusOptions Relative {
      get {
        return this.relativeField;
      }
      set {
        this.relativeField = value;
      }
    }

    public ContinuousFocusOptions Continuous {
      get {
        return this.continuousField;
      }
      set {
        this.continuousField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class AbsoluteFocusOptions {
    private FloatRange positionField;

    private FloatRange speedField;

    public FloatRange Position {
      get {
        return this.positionField;
      }
      set {
        this.positionField = value;
      }
    }

    public FloatRange Speed {
      get {
        return this.speedField;
      }
      set {
        this.speedField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class RelativeFocusOptions {
    private FloatRange distanceField;

    private FloatRange speedField;

    public FloatRange Distance {
      get {
        return this.distanceField;
      }
      set {
        this.distanceField = value;
      }
    }

    public FloatRange Speed {
      get {
        return this.speedField;
      }
      set {
        this.speedField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ContinuousFocusOptions {
    private FloatRange speedField;

    public FloatRange Speed {
      get {
        return this.speedField;
      }
      set {
        this.speedField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ImagingStatus20 {
    private FocusStatus20 focusStatus20Field;

    private ImagingStatus20Extension extensionField;

    private System.Xml.XmlAttribute[] anyAttrField;

    public FocusStatus20 FocusStatus20 {
      get {
        return this.focusStatus20Field;
      }
      set {
        this.focusStatus20Field = value;
      }
    }

    public ImagingStatus20Extension Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }

    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr {
      get {
        return this.anyAttrField;
      }
      set {
        this.anyAttrField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class FocusStatus20 {
    private float positionField;

    private MoveStatus moveStatusField;

    private string errorField;

    private FocusStatus20Extension extensionField;

    private System.Xml.XmlAttribute[] anyAttrField;

    public float Position {
      get {
        return this.positionField;
      }
      set {
        this.positionField = value;
      }
    }

    public MoveStatus MoveStatus {
      get {
        return this.moveStatusField;
      }
      set {
        this.moveStatusField = value;
      }
    }

    public string Error {
      get {
        return this.errorField;
      }
      set {
        this.errorField = value;
      }
    }

    public FocusStatus20Extension Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }

    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr {
      get {
        return this.anyAttrField;
      }
      set {
        this.anyAttrField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class FocusStatus20Extension {
    private System.Xml.XmlElement[] anyField;

    [System.Xml.Serialization.XmlAnyElementAttribute()]
    public System.Xml.XmlElement[] Any {
      get {
        return this.anyField;
      }
      set {
        this.anyField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ImagingStatus20Extension {
    private System.Xml.XmlElement[] anyField;

    [System.Xml.Serialization.XmlAnyElementAttribute()]
    public System.Xml.XmlElement[] Any {
      get {
        return this.anyField;
      }
      set {
        this.anyField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ImagingOptions20 {
    private BacklightCompensationOptions20 backlightCompensationField;

    private FloatRange brightnessField;

    private FloatRange colorSaturationField;

    private FloatRange contrastField;

    private ExposureOptions20 exposureField;

    private FocusOptions20 focusField;

    private IrCutFilterMode[] irCutFilterModesField;

    private FloatRange sharpnessField;

    private WideDynamicRangeOptions20 wideDynamicRangeField;

    private WhiteBalanceOptions20 whiteBalanceField;

    private ImagingOptions20Extension extensionField;

    private System.Xml.XmlAttribute[] anyAttrField;

    public BacklightCompensationOptions20 BacklightCompensation {
      get {
        return this.backlightCompensationField;
      }
      set {
        this.backlightCompensationField = value;
      }
    }

    public FloatRange Brightness {
      get {
        return this.brightnessField;
      }
      set {
        this.brightnessField = value;
      }
    }

    public FloatRange ColorSaturation {
      get {
        return this.colorSaturationField;
      }
      set {
        this.colorSaturationField = value;
      }
    }

    public FloatRange Contrast {
      get {
        return this.contrastField;
      }
      set {
        this.contrastField = value;
      }
    }

    public ExposureOptions20 Exposure {
      get {
        return this.exposureField;
      }
      set {
        this.exposureField = value;
      }
    }

    public FocusOptions20 Focus {
      get {
        return this.focusField;
      }
      set {
        this.focusField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute("IrCutFilterModes")]
    public IrCutFilterMode[] IrCutFilterModes {
      get {
        return this.irCutFilterModesField;
      }
      set {
        this.irCutFilterModesField = value;
      }
    }

    public FloatRange Sharpness {
      get {
        return this.sharpnessField;
      }
      set {
        this.sharpnessField = value;
      }
    }

    public WideDynamicRangeOptions20 WideDynamicRange {
      get {
        return this.wideDynamicRangeField;
      }
      set {
        this.wideDynamicRangeField = value;
      }
    }

    public WhiteBalanceOptions20 WhiteBalance {
      get {
        return this.whiteBalanceField;
      }
      set {
        this.whiteBalanceField = value;
      }
    }

    public ImagingOptions20Extension Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }

    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr {
      get {
        return this.anyAttrField;
      }
      set {
        this.anyAttrField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class BacklightCompensationOptions20 {
    private BacklightCompensationMode[] modeField;

    private FloatRange levelField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public BacklightCompensationMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    public FloatRange Level {
      get {
        return this.levelField;
      }
      set {
        this.levelField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ExposureOptions20 {
    private ExposureMode[] modeField;

    private ExposurePriority[] priorityField;

    private FloatRange minExposureTimeField;

    private FloatRange maxExposureTimeField;

    private FloatRange minGainField;

    private FloatRange maxGainField;

    private FloatRange minIrisField;

    private FloatRange maxIrisField;

    private FloatRange exposureTimeField;

    private FloatRange gainField;

    private FloatRange irisField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public ExposureMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute("Priority")]
    public ExposurePriority[] Priority {
      get {
        return this.priorityField;
      }
      set {
        this.priorityField = value;
      }
    }

    public FloatRange MinExposureTime {
      get {
        return this.minExposureTimeField;
      }
      set {
        this.minExposureTimeField = value;
      }
    }

    public FloatRange MaxExposureTime {
      get {
        return this.maxExposureTimeField;
      }
      set {
        this.maxExposureTimeField = value;
      }
    }

    public FloatRange MinGain {
      get {
        return this.minGainField;
      }
      set {
        this.minGainField = value;
      }
    }

    public FloatRange MaxGain {
      get {
        return this.maxGainField;
      }
      set {
        this.maxGainField = value;
      }
    }

    public FloatRange MinIris {
      get {
        return this.minIrisField;
      }
      set {
        this.minIrisField = value;
      }
    }

    public FloatRange MaxIris {
      get {
        return this.maxIrisField;
      }
      set {
        this.maxIrisField = value;
      }
    }

    public FloatRange ExposureTime {
      get {
        return this.exposureTimeField;
      }
      set {
        this.exposureTimeField = value;
      }
    }

    public FloatRange Gain {
      get {
        return this.gainField;
      }
      set {
        this.gainField = value;
      }
    }

    public FloatRange Iris {
      get {
        return this.irisField;
      }
      set {
        this.irisField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class FocusOptions20 {
    private AutoFocusMode[] autoFocusModesField;

    private FloatRange defaultSpeedField;

    private FloatRange nearLimitField;

    private FloatRange farLimitField;

    private FocusOptions20Extension extensionField;

    [System.Xml.Serialization.XmlElementAttribute("AutoFocusModes")]
    public AutoFocusMode[] AutoFocusModes {
      get {
        return this.autoFocusModesField;
      }
      set {
        this.autoFocusModesField = value;
      }
    }

    public FloatRange DefaultSpeed {
      get {
        return this.defaultSpeedField;
      }
      set {
        this.defaultSpeedField = value;
      }
    }

    public FloatRange NearLimit {
      get {
        return this.nearLimitField;
      }
      set {
        this.nearLimitField = value;
      }
    }

    public FloatRange FarLimit {
      get {
        return this.farLimitField;
      }
      set {
        this.farLimitField = value;
      }
    }

    public FocusOptions20Extension Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class FocusOptions20Extension {
    private System.Xml.XmlElement[] anyField;

    [System.Xml.Serialization.XmlAnyElementAttribute()]
    public System.Xml.XmlElement[] Any {
      get {
        return this.anyField;
      }
      set {
        this.anyField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class WideDynamicRangeOptions20 {
    private WideDynamicMode[] modeField;

    private FloatRange levelField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public WideDynamicMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    public FloatRange Level {
      get {
        return this.levelField;
      }
      set {
        this.levelField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class WhiteBalanceOptions20 {
    private WhiteBalanceMode[] modeField;

    private FloatRange yrGainField;

    private FloatRange ybGainField;

    private WhiteBalanceOptions20Extension extensionField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public WhiteBalanceMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    public FloatRange YrGain {
      get {
        return this.yrGainField;
      }
      set {
        this.yrGainField = value;
      }
    }

    public FloatRange YbGain {
      get {
        return this.ybGainField;
      }
      set {
        this.ybGainField = value;
      }
    }

    public WhiteBalanceOptions20Extension Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class WhiteBalanceOptions20Extension {
    private System.Xml.XmlElement[] anyField;

    [System.Xml.Serialization.XmlAnyElementAttribute()]
    public System.Xml.XmlElement[] Any {
      get {
        return this.anyField;
      }
      set {
        this.anyField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ImagingOptions20Extension {
    private System.Xml.XmlElement[] anyField;

    private ImageStabilizationOptions imageStabilizationField;

    private ImagingOptions20Extension2 extensionField;

    [System.Xml.Serialization.XmlAnyElementAttribute()]
    public System.Xml.XmlElement[] Any {
      get {
        return this.anyField;
      }
      set {
        this.anyField = value;
      }
    }

    public ImageStabilizationOptions ImageStabilization {
      get {
        return this.imageStabilizationField;
      }
      set {
        this.imageStabilizationField = value;
      }
    }

    public ImagingOptions20Extension2 Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlType(Namespace="http://www.onvif.org/ver10/schema")]
  [System.Xml.Serialization.XmlRoot(Namespace="http://www.onvif.org/ver10/schema", IsNullable=true)]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("OnvifWebServiceGeneratorHelpers", "5.5.0.0")]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ImageStabilizationOptions {
    private ImageStabilizationMode[] modeField;

    private FloatRange levelField;

    private ImageStabilizationOptionsExtension extensionField;

    private System.Xml.XmlAttribute[] anyAttrField;

    [System.Xml.Serialization.XmlElementAttribute("Mode")]
    public ImageStabilizationMode[] Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }

    public FloatRange Level {
      get {
        return this.levelField;
      }
      set {
        this.levelField = value;
      }
    }

    public ImageStabilizationOptionsExtension Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }

    [System.Xml.Serialization.XmlAnyAttributeAttribute()]
    public System.Xml.XmlAttribute[] AnyAttr {
      get {
        return this.anyAttrField;
      }
      set {
        this.anyAttrField = value;
      }
    }
  }
}
