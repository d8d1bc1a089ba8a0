/*
 * Holds a serializable load combination entry; Name and Category start empty and Draw starts
 * false.
 */
using System;

namespace ReportGenerator
{
    [Serializable]
    public class CLoadCombination
    {
	    public	bool		Draw;
	    public	string		Name;
	    public	string		Category;

        public CLoadCombination()
        {
		    Name	 = "";
		    Category = "";
        }
  }
}
