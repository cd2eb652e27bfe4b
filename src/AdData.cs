/*
 * Holds one ad's fields, serializable so JSON can fill them by name.
 */
using System;

[Serializable]
public class AdData
{
    public string yayinDurum;
    public string banner;
    public string url;
    public string icon;
    public string yazi;
}
