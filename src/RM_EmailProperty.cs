/*
 * Holds the mail list as a lazily created singleton: getInstance builds it on the first call and
 * returns the same object afterwards. The list starts empty rather than null.
 */
using System;

/// <summary>
/// The mail list, filled by RM_Response.EmailListResponse.
/// </summary>
public class RM_EmailProperty {

	public class EmailProperty {
		public Guid emailId;
		public byte emailType;
		public byte emailState;
		public byte emailAppendixState;
		public int emailAppendixNum;
		public string emailContent;
		public int emailDliveryTime;
	}

	private static RM_EmailProperty instance;

	public EmailProperty[] emailPropertys = new EmailProperty[0];

	public static RM_EmailProperty getInstance() {
		if(instance == null) {
			instance = new RM_EmailProperty();
		}
		return instance;
	}
}
