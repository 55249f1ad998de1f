// Stand-in for .NET Framework's RegistrationBuilder (Mono ships neither it nor a working
// CustomReflectionContext): a reflection context whose types add an [Export(typeof(T))] to every
// concrete class derived from T, for the conventions that ForTypesDerivedFrom<T>().Export<T>() sets.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.ComponentModel.Composition.Registration
{
    public class RegistrationBuilder : ReflectionContext
    {
        private readonly List<PartBuilder> _conventions = new List<PartBuilder>();

        public PartBuilder ForTypesDerivedFrom<T>()
        {
            var builder = new PartBuilder(type => type != typeof(T) && typeof(T).IsAssignableFrom(type));
            _conventions.Add(builder);
            return builder;
        }

        /// <summary>
        /// Assemblies come back unmapped, so their GetTypes gives types without the added exports;
        /// CustomReflectionContext, which RegistrationBuilder derives from, maps assemblies as
        /// well.
        /// </summary>
        public override Assembly MapAssembly(Assembly assembly)
        {
            return assembly;
        }

        public override TypeInfo MapType(TypeInfo type)
        {
            if (!type.IsClass || type.IsAbstract)
            {
                return type;
            }
            // RegistrationBuilder also marks the longest constructor as importing; here only the
            // type itself gains exports.
            var exports = _conventions.Where(c => c.Matches(type)).SelectMany(c => c.Contracts).Select(contract => new ExportAttribute(contract)).ToArray();
            return exports.Length == 0 ? type : new ConventionType(type, exports);
        }

        /// <summary>The type as it is, with the conventions' exports among its attributes.</summary>
        private sealed class ConventionType : TypeDelegator
        {
            private readonly ExportAttribute[] _exports;

            public ConventionType(Type type, ExportAttribute[] exports) : base(type)
            {
                _exports = exports;
            }

            public override object[] GetCustomAttributes(bool inherit)
            {
                return base.GetCustomAttributes(inherit).Concat(_exports).ToArray();
            }

            public override object[] GetCustomAttributes(Type attributeType, bool inherit)
            {
                var attributes = base.GetCustomAttributes(attributeType, inherit).Concat(_exports.Where(attributeType.IsInstanceOfType)).ToArray();
                var typed = Array.CreateInstance(attributeType, attributes.Length);
                Array.Copy(attributes, typed, attributes.Length);
                return (object[])typed;
            }

            public override bool IsDefined(Type attributeType, bool inherit)
            {
                return base.IsDefined(attributeType, inherit) || _exports.Any(attributeType.IsInstanceOfType);
            }
        }
    }

    public class PartBuilder
    {
        private readonly Predicate<Type> _filter;

        internal PartBuilder(Predicate<Type> filter)
        {
            _filter = filter;
        }

        internal List<Type> Contracts { get; } = new List<Type>();

        internal bool Matches(Type type)
        {
            return _filter(type);
        }

        public PartBuilder Export<T>()
        {
            Contracts.Add(typeof(T));
            return this;
        }
    }
}
