// Stand-in for MefContrib.Integration.Unity, the bridge between a Unity container and MEF catalogs.
// Only what the portal client calls: IUnityContainer.RegisterCatalog(catalog, bool). Written over
// Unity 5.11.10 and System.ComponentModel.Composition: every export of the catalog whose contract
// type is found becomes a Unity registration that asks MEF for the part, and MEF imports of the
// catalog's parts are satisfied from the Unity container's registrations.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;
using Unity;
using Unity.Lifetime;

namespace MefContrib.Integration.Unity
{
    public static class UnityContainerExtensions
    {
        /// <summary>
        /// Makes the catalog's exports resolvable through the container. With singletons true each
        /// export is kept by the container after its first resolve; otherwise every resolve asks MEF,
        /// whose part creation policy decides whether the instance is shared.
        /// </summary>
        public static CompositionContainer RegisterCatalog(this IUnityContainer container, ComposablePartCatalog catalog, bool singletons)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            if (catalog == null) throw new ArgumentNullException(nameof(catalog));

            var composition = new CompositionContainer(catalog, new UnityExportProvider(container));
            foreach (var part in catalog.Parts)
            {
                Type partType = ReflectionModelServices.GetPartType(part).Value;
                foreach (var export in part.ExportDefinitions)
                {
                    Type contractType = FindContractType(partType, export);
                    if (contractType == null) continue;
                    string contractName = export.ContractName;
                    LifetimeManager lifetime = singletons ? (LifetimeManager)new ContainerControlledLifetimeManager() : new TransientLifetimeManager();
                    container.RegisterFactory(contractType,
                        c => composition.GetExports(contractType, null, contractName).First().Value,
                        (IFactoryLifetimeManager)lifetime);
                }
            }
            container.RegisterInstance(composition);
            return composition;
        }

        private static Type FindContractType(Type partType, ExportDefinition export)
        {
            if (partType == null) return null;
            object identity;
            if (!export.Metadata.TryGetValue(CompositionConstants.ExportTypeIdentityMetadataName, out identity)) return null;
            var candidates = new List<Type> { partType };
            candidates.AddRange(partType.GetInterfaces());
            for (var b = partType.BaseType; b != null; b = b.BaseType) candidates.Add(b);
            return candidates.FirstOrDefault(t => AttributedModelServices.GetTypeIdentity(t) == (string)identity);
        }

        /// <summary>Offers the Unity container's registrations to MEF imports.</summary>
        private class UnityExportProvider : ExportProvider
        {
            private readonly IUnityContainer container;

            public UnityExportProvider(IUnityContainer container)
            {
                this.container = container;
            }

            protected override IEnumerable<Export> GetExportsCore(ImportDefinition definition, AtomicComposition atomicComposition)
            {
                var result = new List<Export>();
                foreach (var registration in container.Registrations)
                {
                    Type type = registration.RegisteredType;
                    if (AttributedModelServices.GetContractName(type) != definition.ContractName) continue;
                    if (registration.Name != null) continue;
                    var metadata = new Dictionary<string, object>
                    {
                        { CompositionConstants.ExportTypeIdentityMetadataName, AttributedModelServices.GetTypeIdentity(type) }
                    };
                    result.Add(new Export(new ExportDefinition(definition.ContractName, metadata), () => container.Resolve(type)));
                    break;
                }
                return result;
            }
        }
    }
}
