using UnityEngine;
using System.Collections;
using System.IO;
using System;

#if UNITY_ANDROID
public static class ImageLoader
{
  private static Texture2D TextureInit(string p_sTexture)
  {
    Texture2D Texture = null;
    if(p_sTexture.EndsWith("png", true, null))
      Texture = new Texture2D(1,1, TextureFormat.ARGB32, false);
    else
      Texture = new Texture2D(1,1, TextureFormat.RGB24, false);
    return Texture;
  }
  
  public static IEnumerator Load(CallbackImmagini p_Callback, CallbackTesto p_Fail, string p_sTexture)
  {
    if(p_sTexture.EndsWith("gif", true, null))
    {
      if(p_Fail != null)
        p_Fail("immagine vuota");
      yield break;
    }
    Texture2D l_Retval = TextureInit(p_sTexture);
    
    //Se esiste già una copia locale dell'immagine...
    if(File.Exists(Defines.PathDataLocal + FileNameFromPath(p_sTexture)))
    {
      //Legge dal file locale
      FileStream fs = new FileStream(Defines.PathDataLocal + FileNameFromPath(p_sTexture), FileMode.Open);
      byte[] l_b = new byte[fs.Length];
      fs.Read(l_b, 0, (int)fs.Length);
      fs.Close();
      l_Retval.LoadImage(l_b);
      fs.Dispose();
      if(p_Callback != null)
        p_Callback(l_Retval);
      yield break;
    }

    //Provo a scaricare l'immagine un paio di volte
    int l_nTimeoutTries = 3;
    WWW www = null;
    while(true)
    {
      www = new WWW (p_sTexture);
      yield return www;
      
      //Nel caso non ci sia stato errore, continuo 
      if (www.error == null)
        break; //Continuo nel procedimento di salvataggio l_Retval 
      //Nel caso sia un errore di timeout, lo conteggio e riprovo 
      if(www.error.Contains("Resolving host timed out"))
      {
        l_nTimeoutTries--;
        if(l_nTimeoutTries >= 0)
        {
          www.Dispose();
          continue; //Riprovo a scaricare immagine
        }
      }
      
      //Nel caso ci sia un errore inaspettato, termino con errore 
      Debug.Log("Errore caricando l'immagine " + www.url + " " + www.error);
      www.Dispose();
      if(p_Fail != null)
        p_Fail(p_sTexture);
      yield break; //Interrompo il caricamento asincrono 
    }

    www.LoadImageIntoTexture(l_Retval);
    www.Dispose();
    
    //Salvataggio in locale
    FileStream l_fs = File.Create(Defines.PathDataLocal + FileNameFromPath(p_sTexture));
    byte[] l_Image = null;
    if( p_sTexture.EndsWith(".jpg", true, null) || 
        p_sTexture.EndsWith(".jpeg", true, null))
    {
      JPGEncoder l_Encoder = new JPGEncoder(l_Retval, 100f);
      l_Encoder.doEncoding();
      l_Image = l_Encoder.GetBytes();
    }
    else
      l_Image = l_Retval.EncodeToPNG();
    l_fs.Write(l_Image, 0, l_Image.Length);
    l_fs.Close();
    l_fs.Dispose();
    
    if(p_Callback != null)
      p_Callback(l_Retval);
    
    yield break; 
  }

  public delegate void CallbackImmagini(Texture2D p_Result);
  public delegate void CallbackShort(ushort[] p_nValues);
  public delegate void CallbackTesto(string p_sText);
  
  private static string FileNameFromPath(string path)
  {
    var tab = path.Split(new char[]{'\\', '/'}); 
    return tab[tab.Length - 1];
  }
}
#endif
