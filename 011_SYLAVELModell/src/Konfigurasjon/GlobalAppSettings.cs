/*
 * Keeps one process-wide AppSettings instance. Initialize must run before Settings is read, and
 * Settings throws InvalidOperationException until then.
 */
using System;
using System.IO;

namespace SYLAVEL.Modell.Konfigurasjon;

public static class GlobalAppSettings
{
    private static AppSettings? _settings;

    public static void Initialize(AppSettings settings, bool createDirectoryIfNotExists = true)
    {
        if (createDirectoryIfNotExists)
        {
            // A null or blank path is replaced by the ApplicationData folder only when directory
            // creation is requested. Otherwise the given settings are stored unchanged.
            if(settings == null || string.IsNullOrWhiteSpace(settings.AppDataPath))
            settings = new AppSettings()
            {
                AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
            };
        }
        if (createDirectoryIfNotExists && !Directory.Exists(settings.AppDataPath))
        {
            Directory.CreateDirectory(settings.AppDataPath);
        }
        // A later call replaces the stored settings.
        _settings = settings;
    }

    public static AppSettings Settings => _settings ?? throw new InvalidOperationException("GlobalAppSettings.Initialize må kalles først!");

}
