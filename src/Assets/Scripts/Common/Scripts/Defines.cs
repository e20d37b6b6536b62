using UnityEngine;

/// <summary>
/// Defines
///     Contantene definizioni globali
/// </summary>
public static class Defines {

    /// <summary>
    /// Versione premium
    /// </summary>
    public static bool PREMIUM = false;

    /// <summary>
    /// CharSepField
    ///     Caratter di separazione di campo nelle lettura/scrittura di stringhe in formato file. Solitamente ';'
    /// </summary>
    /// <value>Carattere</value>
    public static char CharSepField { get { return ';';}}		
	
	/// <summary>
	/// CharSepLine
	///     Carattere di separazione di linea nella lettura/scrittura di stringhe in formato file.
	/// </summary>
	/// <value>Carattere</value>
    public static char CharSepLine { get { return '#'; } }
		
    /// <summary>
    /// Stringa di errore per DB
    /// </summary>
    /// <value>Stringa</value>
    public static string DbErrorMessage { get { return "--ERROR--"; } }

    /// <summary>
    /// Chiave di risposta di Ranking per il DB
    /// </summary>
    /// <value>Stringa</value>
    public static string DbRankingGet { get { return "RankingGet"; } }

    /// <summary>
    /// Prefisso per accedere all'IdUtente se è di Facebook
    /// </summary>
    /// <value>Stringa</value>
    public static string FacebookIdPrefix { get { return "fb_"; } }

    /// <summary>
    /// Chiave di ritorno di Facebook per la path della login di un utente
    /// </summary>
    /// <value>Stringa</value>
    public static string PathFacebook { get { return "/me"; } }
	
    /// <summary>
    /// Inidrizzo del php che gestisce la login agli utenti, su macchina protetta
    /// </summary>
    /// <value>Stringa</value>
    public static string PathPhp { get { return "https://ranking.example/game/zendamf/iosRanking.php"; } }

    /// <summary>
    /// Path per accedere ai file del PersistentData in base alla piattaforma di compilazione
    /// </summary>
    /// <value>Stringa</value>
    public static string PathDataLocal
	{
        get
        {
			if(Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				return IO_Common.SetSlashesForOs(Application.dataPath + "/../");
			}
			else if(Application.platform == RuntimePlatform.OSXPlayer)
			{
				return IO_Common.SetSlashesForOs(Application.dataPath + "/../../");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return Application.dataPath + "/../../Documents/";
			}
            else if (Application.platform == RuntimePlatform.Android)
            {
                return Application.persistentDataPath + "/";
            }
			else
			{
				Debug.LogError( "Defines: path non trovato" );
				return string.Empty;
			}
        }
	}
	
    //++++++++++++++++++++ Prefs ++++++++++++++++++++ 


    /// <summary>
    /// Pref chiave per accedere al salvataggio dello stato di login a Facebook
    /// </summary>
    /// <value>Stringa</value>
    public static string PP_FacebookId { get { return "FacebookId"; } }

    /// <summary>
    /// Pref chiave alla versione della popup Pledge da mostrare all'utente. Da incrementare ogni volta che si vuole rimostrarla
    /// </summary>
    /// <value>Stringa</value>
    public static string PP_PledgeVersion { get { return "PopupPledge2"; } }

    //++++++++++++++++++++ Fine Prefs ++++++++++++++++++++ 
}
