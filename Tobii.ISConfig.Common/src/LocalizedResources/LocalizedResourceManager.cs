/*
 * Finds XAML resource dictionaries embedded in the executing assembly and keys each one by the
 * culture parsed from its entry name. It parses a dictionary only on first request and then caches
 * it. ApplyResources merges a culture's chain into a caller's ResourceDictionary in this order:
 * invariant root first, then each ancestor, then the specific culture. WPF looks up merged
 * dictionaries from the last one added, so the most specific culture wins. GetTranslation instead
 * climbs the culture parent chain until it reaches a dictionary that holds the key. The stream map
 * is built once in the constructor, and the cache and applied list persist across calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Markup;

namespace Tobii.ISConfig.Common.LocalizedResources
{
    using TobiiPeltemex.SharedComponents.Logging;

    public sealed class LocalizedResourceManager : ILocalizedResources
    {
        public enum ResourceSource
        {
            PCEye
        }

        /// <summary>
        /// Cache of parsed dictionaries. Only successful parses are stored, so a culture whose XAML
        /// failed to load is attempted again on its next request.
        /// </summary>
        private readonly Dictionary<CultureInfo, ResourceDictionary> _loadedDictionaries;
        /// <summary>
        /// Exactly the dictionaries this instance last merged into a target, kept so the next
        /// ApplyResources can remove those and no others before adding the new set.
        /// </summary>
        private readonly List<ResourceDictionary> _appliedResources;
        /// <summary>
        /// Unparsed XAML streams per culture, found once at construction; the invariant culture key
        /// holds the base resources.xaml entry.
        /// </summary>
        private readonly Dictionary<CultureInfo, Stream> _availableResources;

        /// <summary>
        /// CurrentCulture starts as the thread's culture until ApplyResources changes it; for a
        /// source other than PCEye the folder segment of the search pattern stays empty.
        /// </summary>
        public LocalizedResourceManager(ResourceSource resourceSource)
        {
            CurrentCulture = CultureInfo.CurrentCulture;
            _loadedDictionaries = new Dictionary<CultureInfo, ResourceDictionary>();
            _appliedResources = new List<ResourceDictionary>();

            string resourceFolder = string.Empty;
            if (resourceSource == ResourceSource.PCEye)
            {
                resourceFolder = "PCEye";
            }

            _availableResources = GetResourceDictionaryStreams(resourceFolder);
        }

        public ReadOnlyCollection<CultureInfo> AvailableCultures
        {
            get
            {
                // Leaves out the invariant entry, which is the base file that every culture falls
                // back to; a new list is built on each call.
                return _availableResources.Keys.Where(culture => !culture.Equals(CultureInfo.InvariantCulture)).ToList().AsReadOnly();
            }
        }

        public CultureInfo CurrentCulture
        {
            get;
            private set;
        }

        /// <summary>
        /// Also sets culture and UI culture on the calling thread only. Example for sv-SE: the loop
        /// pushes sv-SE, then sv, and stops at the culture that is its own parent. Invariant is
        /// pushed last, so popping adds invariant, sv, sv-SE, and sv-SE ends up last and overrides
        /// the others. Levels without a dictionary are skipped.
        /// </summary>
        public void ApplyResources(CultureInfo cultureToApply, ResourceDictionary resources)
        {
            CurrentCulture = cultureToApply;

            Thread.CurrentThread.CurrentCulture = cultureToApply;
            Thread.CurrentThread.CurrentUICulture = cultureToApply;
            var resourceDictionaries = new Stack<ResourceDictionary>();
            while (cultureToApply.Parent != cultureToApply)
            {
                var dictionary = GetResourceDictionary(cultureToApply);
                if (dictionary != null)
                {
                    resourceDictionaries.Push(dictionary);
                }
                cultureToApply = cultureToApply.Parent;
            }
            var rootDictionary = GetResourceDictionary(CultureInfo.InvariantCulture);
            if (rootDictionary != null)
            {
                resourceDictionaries.Push(rootDictionary);
            }

            // Removes the previous culture's set first so two cultures' dictionaries never stay
            // merged at once.
            foreach (var appliedResource in _appliedResources)
            {
                resources.MergedDictionaries.Remove(appliedResource);
            }
            _appliedResources.Clear();

            while (resourceDictionaries.Count > 0)
            {
                var dictionaryToApply = resourceDictionaries.Pop();
                _appliedResources.Add(dictionaryToApply);
                resources.MergedDictionaries.Add(dictionaryToApply);
            }
        }

        /// <summary>
        /// Null means either no embedded stream exists for the culture or its XAML failed to parse
        /// (logged); callers treat null as "skip this level".
        /// </summary>
        public ResourceDictionary GetResourceDictionary(CultureInfo culture)
        {
            if (_loadedDictionaries.ContainsKey(culture))
            {
                return _loadedDictionaries[culture];
            }

            if (_availableResources.ContainsKey(culture))
            {
                try
                {
                    // parse and store resource dictionary
                    _loadedDictionaries[culture] = (ResourceDictionary)XamlReader.Load(_availableResources[culture]);
                    return _loadedDictionaries[culture];
                }
                catch (Exception ex)
                {
                    Log.Error("There was an error trying to load resource dictionary for culture " + culture, ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Opens every manifest resource as a .resources container and tests each entry key against
        /// the pattern. A malformed culture name makes the CultureInfo constructor throw; a second
        /// entry for the same culture makes Dictionary.Add throw. Both are caught and logged per
        /// entry, so that entry is skipped and the first one kept.
        /// </summary>
        private Dictionary<CultureInfo, Stream> GetResourceDictionaryStreams(string resourceFolder)
        {
            var dictionaries = new Dictionary<CultureInfo, Stream>();
            // The match is case-insensitive. Example with folder PCEye:
            // "localizedresources/pceye/resources.sv-se.xaml" matches the first alternative with
            // group 1 = "sv-se". "localizedresources/pceye/resources.xaml" only matches the second
            // alternative.
            var resourcePattern = new Regex(
                string.Format("localizedresources/{0}/resources\\.(?:(.*)\\.xaml)|(localizedresources/{0}/resources.xaml)", resourceFolder),
                RegexOptions.IgnoreCase);

            var assembly = Assembly.GetExecutingAssembly();
            var resources = assembly.GetManifestResourceNames();
            foreach (var resource in resources)
            {
                var stream = assembly.GetManifestResourceStream(resource);
                if (stream != null)
                {
                    var reader = new ResourceReader(stream);
                    var resourceEnumerator = reader.GetEnumerator();
                    while (resourceEnumerator.MoveNext())
                    {
                        var key = resourceEnumerator.Key;
                        try
                        {
                            var match = resourcePattern.Match((string)key);
                            if (match.Success && match.Groups.Count > 1)
                            {
                                // For the base file group 1 did not take part, so its Value is
                                // empty and CultureInfo("") yields the invariant culture.
                                var culture = new CultureInfo(match.Groups[1].Value);
                                dictionaries.Add(culture, (Stream)resourceEnumerator.Value);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Warn("Erroneous culture name?", ex);
                        }
                    }
                }
            }

            return dictionaries;
        }

        /// <summary>
        /// Calls overloaded GetTranslation with CurrentCulture.
        /// </summary>
        /// <param name="key">Resource key to translate.</param>
        /// <returns></returns>
        public string GetTranslation(string key)
        {
            // Uses the culture last passed to ApplyResources, or the thread culture captured at
            // construction.
            return GetTranslation(key, CurrentCulture);
        }

        /// <summary>
        /// Returns the translated string for a provided resource key. Traverses up the culture hierarchy until a match is found
        /// if one isn't defined specifically (e.g., sv-SE -> sv -> invariant culture).
        /// </summary>
        /// <param name="key">Resource key to translate.</param>
        /// <param name="culture">Culture to translate.</param>
        /// <returns></returns>
        public string GetTranslation(string key, CultureInfo culture)
        {
            // Stays empty when no level of the chain defines the key, so callers get "" rather
            // than null.
            string translation = string.Empty;

            var resourceDictionary = GetResourceDictionary(culture);
            // First climbs to the nearest culture that has a dictionary at all; both loops stop at
            // the invariant culture or at a culture that is its own parent.
            while (resourceDictionary == null && culture.Parent != null && culture != CultureInfo.InvariantCulture && !culture.Equals(culture.Parent))
            {
                culture = culture.Parent;
                resourceDictionary = GetResourceDictionary(culture);
            }
            
            // Keeps climbing while the found dictionary lacks the key. Example: sv-SE has no
            // dictionary, sv has one without "Next", and invariant has "Next", so the invariant
            // value is returned.
            while ((resourceDictionary == null || !resourceDictionary.Contains(key)) && culture.Parent != null && culture != CultureInfo.InvariantCulture && !culture.Equals(culture.Parent))
            {
                culture = culture.Parent;
                resourceDictionary = GetResourceDictionary(culture);
            }

            if (resourceDictionary != null && resourceDictionary.Contains(key))
            {
                // The value is converted with ToString, so a non-string resource returns its
                // ToString text.
                translation = resourceDictionary[key].ToString();
            }

            return translation;
        }
    }
}
