using System;
using DataObjects;
using Common;

namespace LocksmithBusinessLogic
{
  /// <summary>
  /// This is an helper class used to provide additional services to 
  /// BizLogicMgr.
  /// </summary>
  public partial class BizLogicMgrHelper
  {
      #region Internal Classes
      public partial class ReportingData
      {
            #region Description
            /// <summary>
            /// PLName getter
            /// </summary>
            public String PLName
            {
                // Read-only property, so callers cannot change the product line name through it.
                get{ return plName;}
            }
            
            /// <summary>
            /// FeatureUsageName getter
            /// </summary>
            public String FeatureUsageName
            {
                // Read-only like PLName, so the feature usage name cannot be changed through this
                // property.
                get{ return featureUsageName;}
            }    
            #endregion //Description
      }
      #endregion //Internal Classes
  }
}
