using System;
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
}
