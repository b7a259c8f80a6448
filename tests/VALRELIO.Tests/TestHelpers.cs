using System;
using System.Configuration;
using System.Reflection;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace VALRELIO.Tests
{
    internal static class Locator
    {
        /// <summary>
        /// As the program's locators register: SimpleIoc behind the ServiceLocator, with this one
        /// instance for T in place of any registered before.
        /// </summary>
        internal static void Register<T>(Func<T> factory) where T : class
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            if (SimpleIoc.Default.IsRegistered<T>())
                SimpleIoc.Default.Unregister<T>();
            SimpleIoc.Default.Register(factory);
        }
    }

    /// <summary>
    /// The steps of commands whose bodies also hold WPF types that Mono can't load: T's non-public
    /// instance methods and fields.
    /// </summary>
    internal static class NonPublic
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic;

        internal static object Call<T>(T target, string method, params object[] args)
        {
            return typeof(T).GetMethod(method, Flags).Invoke(target, args);
        }

        internal static object Get<T>(T target, string field)
        {
            return typeof(T).GetField(field, Flags).GetValue(target);
        }

        internal static void Set<T>(T target, string field, object value)
        {
            typeof(T).GetField(field, Flags).SetValue(target, value);
        }

        /// <summary>
        /// The program's own (internal) Properties.Settings.
        /// </summary>
        internal static ApplicationSettingsBase ProgramSettings
        {
            get { return (ApplicationSettingsBase)typeof(VALRELIO.ViewModel.MainViewModel).Assembly.GetType("VALRELIO.Properties.Settings").GetProperty("Default").GetValue(null); }
        }
    }
}
