// Stand-in for the in-house tools configuration library (RSG.Base.Configuration). It reads the
// project's settings from environment variables instead of the tools config:
// METADATA_PATH, the default branch's metadata folder, and DEPOT_PATH, the local depot that
// SCMConnect syncs from.
using System;
using RSG.SourceControl.Perforce;

namespace RSG.Base.Configuration
{
    public interface IConfig
    {
        IProject Project { get; }
    }

    public interface IProject
    {
        IBranch DefaultBranch { get; }
        P4 SCMConnect();
    }

    public interface IBranch
    {
        string Metadata { get; }
    }

    public static class ConfigFactory
    {
        public static IConfig CreateConfig()
        {
            return new EnvironmentConfig();
        }

        /// <summary>
        /// Throws when the variable is unset, so a missing setting is named rather than guessed.
        /// </summary>
        internal static string Read(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (String.IsNullOrEmpty(value))
            {
                throw new InvalidOperationException(String.Format("The environment variable {0} is not set.", name));
            }
            return value;
        }
    }

    class EnvironmentConfig : IConfig, IProject, IBranch
    {
        public IProject Project
        {
            get { return this; }
        }

        public IBranch DefaultBranch
        {
            get { return this; }
        }

        public string Metadata
        {
            get { return ConfigFactory.Read("METADATA_PATH"); }
        }

        public P4 SCMConnect()
        {
            return new P4(ConfigFactory.Read("DEPOT_PATH"));
        }
    }
}
