namespace TelroTo.Common.Annotations
{
  using System;

  /// <summary>
  /// Specifies ASP.NET MVC area master location format
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AspMvcAreaMasterLocationFormatAttribute"/> class.
    /// </summary>
    /// <param name="format">The format.</param>
    public AspMvcAreaMasterLocationFormatAttribute(string format)
    {}
  }

  /// <summary>
  /// Specifies ASP.NET MVC area partial view location format
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AspMvcAreaPartialViewLocationFormatAttribute"/> class.
    /// </summary>
    /// <param name="format">The format.</param>
    public AspMvcAreaPartialViewLocationFormatAttribute(string format)
    {}
  }

  /// <summary>
  /// Specifies ASP.NET MVC area view location format
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AspMvcAreaViewLocationFormatAttribute"/> class.
    /// </summary>
    /// <param name="format">The format.</param>
    public AspMvcAreaViewLocationFormatAttribute(string format)
    {}
  }

  /// <summary>
  /// Specifies ASP.NET MVC master location format
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcMasterLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AspMvcMasterLocationFormatAttribute"/> class.
    /// </summary>
    /// <param name="format">The format.</param>
    public AspMvcMasterLocationFormatAttribute(string format)
    {}
  }

  /// <summary>
  /// Specifies ASP.NET MVC partial view location format
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AspMvcPartialViewLocationFormatAttribute"/> class.
    /// </summary>
    /// <param name="format">The format.</param>
    public AspMvcPartialViewLocationFormatAttribute(string format)
    {}
  }

  /// <summary>
  /// Specifies ASP.NET MVC view location format
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AspMvcViewLocationFormatAttribute"/> class.
    /// </summary>
    /// <param name="format">The format.</param>
    public AspMvcViewLocationFormatAttribute(string format)
    {}
  }

  /// <summary>
  /// Indicates that annotated argument is master-page name of ASP.NET MVC view.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcMasterAttribute : Attribute
  {}

  /// <summary>
  /// Indicates that annotated argument is model type of ASP.NET MVC view.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcModelTypeAttribute : Attribute
  {}

  /// <summary>
  /// Indicates that annotated argument is partial view name of ASP.NET MVC controller.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
  {}

  /// <summary>
  /// Indicates that ASP.NET MVC controllers action is supress some views errors
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
  public sealed class AspMvcSupressViewErrorAttribute : Attribute
  { }

  /// <summary>
  /// Indicates that annotated argument is ASP.NET MVC display template name
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcDisplayTemplateAttribute : Attribute
  { }

  /// <summary>
  /// Indicates that annotated argument is ASP.NET MVC editor template name
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcEditorTemplateAttribute : Attribute
  { }

  /// <summary>
  /// Indicates that annotated argument is ASP.NET MVC template name
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcTemplateAttribute : Attribute
  { }

  /// <summary>
  /// Indicates that annotated argument is ASP.NET MVC view name
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcViewAttribute : PathReferenceAttribute
  { }

  /// <summary>
  /// Indicates that annotated argument is ASP.NET MVC action name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
  public sealed class AspMvcActionSelectorAttribute : Attribute
  { }

  // ASP.NET Razor cshtml views related attributes

  /// <summary>
  /// Razor sections methods flags
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
  public sealed class RazorSectionAttribute : Attribute
  {}
}
