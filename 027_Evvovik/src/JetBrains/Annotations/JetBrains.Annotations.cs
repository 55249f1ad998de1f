namespace JetBrains.Annotations
{
    using System;



    /// <summary>
    /// Indicates that marked element should be localized or not
    /// </summary>
    /// <example><code>
    /// [LocalizationRequiredAttribute(true)]
    /// public class Foo {
    ///   private string str = "my string"; // Warning: Localizable string
    /// }
    /// </code></example>
    [System.AttributeUsage(
      System.AttributeTargets.All,
      AllowMultiple = false,
      Inherited = true)]
    internal sealed class LocalizationRequiredAttribute : System.Attribute
    {
        /// <summary>
        /// Defaults Required to true, so a bare [LocalizationRequired] means localization is
        /// required.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        public bool Required { get; private set; }
    }



    /// <summary>
    /// Indicates that the marked type is custom annotation attribute.
    /// Such attribute should have it's constructor params and public properties 
    /// of valid types such as: bool, int, double, string, Type, enums and arrays of these types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(Attribute))]
    internal sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// The self-applied BaseTypeRequired(typeof(Attribute)) restricts this to attribute
        /// classes, and AllowMultiple lets one class demand several base types. NotNull is only a
        /// hint for analysis: a null is stored without any check.
        /// </summary>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            BaseType = baseType;
        }

        [NotNull]
        public Type BaseType { get; private set; }
    }

    /// <summary>
    /// Indicates that the specified parameter is an instant handle to disposable object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    internal sealed class InstantHandleAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked method has no side effects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    internal sealed class PureAttribute : Attribute { }

    /// <summary>
    /// Has no members and may mark parameters only. Like every attribute in this file, it only
    /// carries metadata for code analysis and changes no runtime behavior.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class InvokerParameterNameAttribute : Attribute { }


    /// <summary>
    /// Indicates that the function use string.Format functionality.
    /// R# will check arguments if formatString is string contant
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method,
        AllowMultiple = false, Inherited = true)]
    internal sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// formatParameterName must exactly match the name of the marked member's format parameter.
        /// It is stored unchecked, so renaming that parameter means updating this string too.
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        public string FormatParameterName { get; private set; }
    }
    /// <summary>
    /// Indicates that the annotated parameter is an ASP.NET Master.
    /// It will help the IDE to show satisfying controllers when navigating.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class AspMvcMasterAttribute : Attribute { }

    /// <summary>
    /// Indicates that the annotated parameter is a component that will be used as model in ASP.NET MVC application.
    /// It will help the IDE to show satisfying controllers when navigating.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class AspMvcModelTypeAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked method or parameter refers to an ASP.NET MVC partial view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    internal sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }

    /// <summary>
    /// Suppresses ASP.NET MVC view errors for the marked class or method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    internal sealed class AspMvcSupressViewErrorAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked parameter is a display template in an ASP.NET MVC application.
    /// It will help IDE to show satisfying controllers when navigating.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class AspMvcDisplayTemplateAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked parameter is a editor template in an ASP.NET MVC application.
    /// It will help IDE to show satisfying controllers when navigating.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class AspMvcEditorTemplateAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked parameter is a template in an ASP.NET MVC application.
    /// It will help IDE to show satisfying controllers when navigating.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class AspMvcTemplateAttribute : Attribute { }


    /// <summary>
    /// Indicates that the marked method or parameter refers to an ASP.NET MVC view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    internal sealed class AspMvcViewAttribute : PathReferenceAttribute { }




    /// <summary>
    /// Indicates that the marked property or parameter is an ASP.NET MVC action selector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    internal sealed class AspMvcActionSelectorAttribute : Attribute { }

    /// <summary>
    /// With Inherited = true, reflection that asks for inherited attributes also finds this mark on
    /// overrides of a marked method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    internal sealed class RazorSectionAttribute : Attribute { }
}
