/*
 * Copies a Java file entry's name, path and directory flag into fields and keeps the Java object
 * in jo.
 */
using UnityEngine;

public class VrShare {
  public AndroidJavaObject jo;
  public string fileName;
  public string filePath;
  public bool isDir;

  public VrShare(AndroidJavaObject jObject){
    jo = jObject;
    fileName = jObject.Call<string>("getFileName");
    filePath = jObject.Call<string>("getPath");
    isDir = jObject.Call<bool>("isDir");
  }
}
