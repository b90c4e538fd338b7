/*
 * Two ways to build an MD5 password hash with
 * FormsAuthentication.HashPasswordForStoringInConfigFile. The uppercased password is followed by a
 * code built from bytes 1 and 3 of Decryppasbyte() and the user name's last two characters.
 * strPassword_m also appends a fixed suffix, so the two hashes differ.
 */
using System;
using System.Web;

public class password
{
    private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();

	public password()
	{
	}
    public string strPassword_m(string strUser,string strPsd)
    {
        byte[] saa = publicBLL.Decryppasbyte();
        // A user name shorter than two characters makes Substring throw
        // ArgumentOutOfRangeException.
        string code = saa[1].ToString(mg.cu()) + saa[3].ToString(mg.cu()) + strUser.Substring(strUser.Length - 2, 2);
        
        string result = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strPsd.ToUpper() + code + "SALT_PLACEHOLDER", "MD5");

        return result;

    }
   
    public string strPassword(string strUser, string strPsd)
    {
        byte[] saa = publicBLL.Decryppasbyte();
        string code = saa[1].ToString(mg.cu()) + saa[3].ToString(mg.cu()) + strUser.Substring(strUser.Length - 2, 2);


        string result = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strPsd.ToUpper() + code , "MD5");

        return result;


    }
}
