// Stand-in for the Amazon in-app purchasing plug-in: no purchase updates ever arrive.
using System;
using System.Collections.Generic;

public class AmazonReceipt
{
	public string sku;
}

#pragma warning disable 67
public static class AmazonIAPManager
{
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
}
#pragma warning restore 67
