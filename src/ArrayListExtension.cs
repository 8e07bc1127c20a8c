/*
 * Extension helpers for the non-generic ArrayList that skip null values, filter out elements found
 * in a second list, and drop repeats. Membership checks use ArrayList.Contains, so elements match
 * by Equals through a linear scan.
 */
using System.Collections;

public static class ArrayListExtension 
{
	public static void AddNotNull(this ArrayList arrayList, object theObject ) {
        if( theObject != null ) {
            arrayList.Add( theObject );
        }
    }
    
    public static void Exclusive(this ArrayList arrayList, ArrayList sourceArrayList ) 
    {
        ArrayList dest = new ArrayList();
        foreach( object o in arrayList ) {
            if(!sourceArrayList.Contains(o)) {
                dest.Add(o);
            }
        }
        // Emptying and refilling the same list keeps the caller's reference valid and shows the
        // filtered contents in place.
        arrayList.RemoveRange(0, arrayList.Count);
        arrayList.AddRange( dest );
    }
    
    public static ArrayList Distinct(this ArrayList arrayList ) {
        ArrayList result = new ArrayList();
        foreach( object o in arrayList ) {
            if(!result.Contains(o)) {
                result.Add(o);
            }
        }
        return result;
    }
}
