// Stand-in for Prime31's StoreKit plug-in (in-app billing): answers as for a player who bought nothing.
using System;
using System.Collections.Generic;

public class StoreKitTransaction
{
	public string productIdentifier;
}

#pragma warning disable 67
public static class StoreKitManager
{
	public static event Action restoreTransactionsFinished;
	public static event Action<string> restoreTransactionsFailed;

	internal static void OnRestoreTransactionsFinished() { if (restoreTransactionsFinished != null) restoreTransactionsFinished(); }
}
#pragma warning restore 67

public static class StoreKitBinding
{
	// A restore finishes on a later frame and restores nothing: nothing was bought.
	public static void restoreCompletedTransactions()
	{
		PluginLaterFrame.Run(StoreKitManager.OnRestoreTransactionsFinished);
	}

	public static List<StoreKitTransaction> getAllSavedTransactions()
	{
		return new List<StoreKitTransaction>();
	}
}
