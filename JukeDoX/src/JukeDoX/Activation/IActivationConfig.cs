using System;

namespace Cydevex.Activation
{
    /// <summary>
    /// Settings of the licence check.
    /// </summary>
    public interface IActivationConfig
    {
        /// <summary>File that keeps the activation data.</summary>
        string ActivationFilePath { get; }
        /// <summary>How long the application runs unregistered from its first start.</summary>
        TimeSpan ActivationLimit { get; }
        /// <summary>Registry key, under HKEY_CURRENT_USER, that keeps the activation data.</summary>
        string ActivationRegistryKey { get; }
        /// <summary>Name of the registry value that keeps the activation data.</summary>
        string ActivationRegistryName { get; }
        /// <summary>Subject of the registration code request.</summary>
        string OnlineActivationSubject { get; }
        /// <summary>Where the registration code request is sent.</summary>
        Uri OnlineActivationURL { get; }
        /// <summary>Product name and version.</summary>
        string Productinfo { get; }
    }
}
