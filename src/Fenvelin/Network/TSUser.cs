/*
 * User type with only an empty parameterless constructor and no state.
 */
using MongoDB.Bson;

namespace Fenvelin.Network
{
	/// <summary>
	///
	///  user info
	///  
	/// </summary>
    public class TSUser
    {
		#region Create Member
        public TSUser()
        {
          
        }
        #endregion
    }
}
