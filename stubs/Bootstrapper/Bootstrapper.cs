// Stand-in for the Bootstrapper package (namespaces Bootstrap and Bootstrap.Unity), which is not
// served here. It holds only the members SYLAVEL calls: Bootstrapper.With.Unity().Start() builds
// a UnityContainer and calls Register on every IUnityRegistration found in the loaded assemblies;
// Bootstrapper.Container returns that container.
using System;
using System.Linq;
using Bootstrap.Unity;
using Unity;

namespace Bootstrap
{
    public static class Bootstrapper
    {
        public static object Container { get; internal set; }

        public static BootstrapperExtensions With { get; } = new BootstrapperExtensions();
    }

    public class BootstrapperExtensions
    {
        public UnityExtension Unity()
        {
            return new UnityExtension();
        }
    }
}

namespace Bootstrap.Unity
{
    public interface IUnityRegistration
    {
        void Register(IUnityContainer container);
    }

    public class UnityExtension
    {
        public void Start()
        {
            var container = new UnityContainer();
            var registrations = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic)
                .SelectMany(assembly =>
                {
                    try { return assembly.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                })
                .Where(type => typeof(IUnityRegistration).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract);
            foreach (var type in registrations)
            {
                ((IUnityRegistration)Activator.CreateInstance(type)).Register(container);
            }
            Bootstrapper.Container = container;
        }
    }
}
