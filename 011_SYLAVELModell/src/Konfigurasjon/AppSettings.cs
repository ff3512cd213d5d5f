/*
 * Holds the app data folder path, defaulting to the user's ApplicationData folder.
 */
using System;

namespace SYLAVEL.Modell.Konfigurasjon;

public class AppSettings
{
    public string AppDataPath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
}
