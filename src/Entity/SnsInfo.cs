/*
 * Serializable profile of an email, picture URL and name; the only constructor takes all three, so
 * C# provides no parameterless one.
 */
using System;

namespace Entity
{
    /**
	 * facebook get user params 
	 * 
	 * pic,email,name
	 */
    [System.Serializable]
    public class SnsInfo
    {
        public string email;
        public string userPic;                  // picture url
        public string name;                  // name

        public SnsInfo(string email,string userPic,string name){
            this.email = email;
            this.userPic = userPic;
            this.name = name;
        }
    }
}
