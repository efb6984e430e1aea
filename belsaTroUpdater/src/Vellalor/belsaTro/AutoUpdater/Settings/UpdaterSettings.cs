using System;
using System.IO;
using Vellalor.belsaTro.AutoUpdater.Utils;

namespace Vellalor.belsaTro.AutoUpdater.Settings
{
    /// <summary>
    /// Cette classe encapsule les données contenues dans le fichier de configuration
    /// de belsaTro Updater.
    /// </summary>
    /// <remarks>
    /// Le fichier de configuration de belsaTro Updater doit être au format INI.
    /// </remarks>
    internal class UpdaterSettings
    {
        #region Constants

        /// <summary>
        /// Répertoire contenant le belsaTro.
        /// </summary>
        private const string APP_DIR = "APPDIR";

        private const string APPLICATION_NAME = "APPLICATIONNAME";
        private const string APPLICATION_VERSION = "APPLICATIONVERSION";

        /// <summary>
        /// Fréquence à laquelle un utilisateur est notifié pour une nouvelle version de belsaTro.
        /// </summary>
        private const string CHECK_FREQUENCY = "CHECKFREQUENCY";

        private const string COMPANY_NAME = "COMPANYNAME";

        private const string DEFAULT_COMMAND_LINE = "DEFAULTCOMMANDLINE";

        /// <summary>
        /// Répertoire où sont téléversés les packages day0.
        /// </summary>
        private const string DOWNLOADS_FOLDER = "DOWNLOADSFOLDER";

        private const string FLAGS = "FLAGS";
        private const string GENERAL = "General";
        private const string ID = "ID";

        /// <summary>
        /// URL du package Day0 à télécharger pour procéder à une mise à jour.
        /// </summary>
        private const string URL = "URL";

        #endregion Constants

        private IniFile _IniFile;

        #region Properties

        /// <summary>
        /// Obtient le répertoire contenant le belsaTro.
        /// </summary>
        public string AppDir
        {
            // Every getter reads the General section by indexer, so a missing section or key
            // surfaces at the point of access.
            get { return _IniFile[GENERAL][APP_DIR]; }
        }

        /// <summary>
        /// Obtient le nom du belsaTro.
        /// </summary>
        public string ApplicationName
        {
            get { return _IniFile[GENERAL][APPLICATION_NAME]; }
        }

        /// <summary>
        /// Obtient la version du belsaTro.
        /// </summary>
        public Version ApplicationVersion
        {
            // The version text is parsed again on every read, so a later change to the INI entry
            // is seen at once.
            get { return VersionConverter.Parse(_IniFile[GENERAL][APPLICATION_VERSION]); }
        }

        /// <summary>
        /// Obtient la fréquence à laquelle un utilisateur est notifié pour une nouvelle version de belsaTro.
        /// </summary>
        public TimeSpan CheckFrequency
        {
            // The INI value is a whole number of days, so "7" gives a span of 7 days. A missing,
            // empty or non-integer value makes int.Parse throw.
            get { return TimeSpan.FromDays(int.Parse(_IniFile[GENERAL][CHECK_FREQUENCY])); }
        }

        /// <summary>
        /// Obtient le nom de l'entreprise.
        /// </summary>
        public string CompanyName
        {
            get { return _IniFile[GENERAL][COMPANY_NAME]; }
        }

        /// <summary>
        /// Obtient la ligne de commande par défaut à utiliser pour démarrer le belsaTro.
        /// </summary>
        public string DefaultCommandLine
        {
            get { return _IniFile[GENERAL][DEFAULT_COMMAND_LINE]; }
        }

        /// <summary>
        /// Obtient le répertoire où sont téléversés les packages day0.
        /// </summary>
        public string DownloadsFolder
        {
            get { return _IniFile[GENERAL][DOWNLOADS_FOLDER]; }
        }

        /// <summary>
        /// Obtient une liste des noms de fichiers et de répertoires appartenant à belsaTro et ne devant pas être supprimés.
        /// </summary>
        public string[] Flags
        {
            // The protected names are separated by '|', so "a.dll|logs" gives two entries. An
            // empty value still yields one empty string, not an empty array.
            get { return _IniFile[GENERAL][FLAGS].Split('|'); }
        }

        /// <summary>
        /// Obtient identifiant du client.
        /// </summary>
        public Guid Id
        {
            // The client id must be text the Guid constructor accepts; any other value throws
            // FormatException each time the property is read.
            get { return new Guid(_IniFile[GENERAL][ID]); }
        }

        /// <summary>
        /// Obtient ou définit l'URI du package Day0 à télécharger pour procéder à une mise à jour.
        /// </summary>
        public string Uri
        {
            get { return _IniFile[GENERAL][URL]; }
            // Uri is the only setting with a setter. The change lands in the wrapped IniFile and
            // reaches disk only when SaveAs is called.
            set { _IniFile[GENERAL][URL] = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="UpdaterSettings" />.
        /// </summary>
        /// <param name="iniFile">Le fichier INI encapsulé par la classe.</param>
        private UpdaterSettings(IniFile iniFile)
        {
            // The constructor is private, so instances come only from Load, which always supplies
            // a file that has been read.
            _IniFile = iniFile;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Charge le fichier de données.
        /// </summary>
        /// <param name="file">Le fichier de données.</param>
        /// <returns></returns>
        public static UpdaterSettings Load(FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            // The INI file is read once here; every property afterwards reads from the same
            // in-memory IniFile.
            return new UpdaterSettings(IniFile.Read(file));
        }

        /// <summary>
        /// Sauvegarde les données dans le fichier de données.
        /// </summary>
        /// <param name="file">Le fichier de données.</param>
        public void SaveAs(FileInfo file)
        {
            // This writes the whole in-memory IniFile, including any Uri change, to the given
            // file, which need not be the one loaded.
            _IniFile.SaveAs(file);
        }

        #endregion Methods
    }
}
