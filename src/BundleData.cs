/*
 * Plain record of a bundle's name, version and family, with no behaviour.
 */
using UnityEngine;
using SimpleJSON;

public class BundleData
{
    public string name;
    public int version;
    public string family;
}
