/*
 * Bundles an image, an integer rank, a name and a text score; copies still share the same
 * Texture2D.
 */
using UnityEngine;

public struct S_Rank
{
    public Texture2D image;

    public int rank;
    public string name;
    public string score;

    public S_Rank(Texture2D _image, int _rank, string _name, string _score)
    {
        image = _image;

        rank = _rank;
        name = _name;
        score = _score;
    }
}
