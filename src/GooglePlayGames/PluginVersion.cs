using System;

namespace GooglePlayGames
{
	/// <summary>
	/// Keys use the five-digit scheme below, split 0 | 09 | 36 for the key 00936, which matches
	/// VersionString 0.9.36. VersionKey and VersionString describe the same release, so update them
	/// together. VersionKey27Patch carries a letter suffix, so these keys cannot all be parsed as
	/// integers. MinGmsCoreVersionCode and PlayServicesVersionConstraint state the Play Services
	/// requirement separately from the plugin version.
	/// </summary>
	public class PluginVersion
	{
        /////////////////////////////////////////
        // Plugin Versioning
        /////////////////////////////////////////
        //
        // Version numbers in 5 digits.  00101
        // 0 01 01
        // | || ||- individual versions of the two parts
        // | ||---- Minor productization revision  (Currently Android library revision)
        // |---- Major productization revision (Currently plugin revision)
        //
        /// <summary>
        /// The version key for the C++ codebase
        /// </summary>
        public const string VersionKeyCPP = "00911";
        /// <summary>
        /// The version key for the Unity Plugin codebase
        /// </summary>
        public const string VersionKeyU5 = "00915";
        /// <summary>
        /// The version key for the 2.7 patch
        /// </summary>
        public const string VersionKey27Patch = "00927a";
        /// <summary>
        /// The version key for the Jar Resolver.
        /// </summary>
        public const string VersionKeyJarResolver = "00928";
        /// <summary>
        /// The version key for the Native CRM fixes.
        /// </summary>
        public const string VersionKeyNativeCRM = "00930";
        /// <summary>
        /// The version key for the Native Stats change.
        /// </summary>
        public const string VersionKeyJNIStats = "00934";
        /// <summary>
        /// The version key for the Jar Resolver DLL.
        /// </summary>
        public const string VersionKeyJarResolverDLL = "00935";

        /// <summary>
        /// The version integer for the overall project.  Only update this when
        /// the Unity plugin and the Android plugin have the same version for
        /// deployment.
        /// </summary>
        public const int VersionInt = 2358;
        /// <summary>
        /// The full version for both codebases.
        /// </summary>
        public const string VersionString = "0.9.36";
        /// <summary>
        /// The version key for the overall project.
        /// </summary>
        public const string VersionKey = "00936";

        /// <summary>
        /// The production release of Play Services that is required -  version code of 8487000.
        /// </summary>
        public const int MinGmsCoreVersionCode = 8487000;

        /// <summary>
        /// The production release of Play Services that is required -  version constraint  9+.
        /// </summary>
        public const string PlayServicesVersionConstraint = "9+";
	}
}
