// Stand-in for Prime31's StoreKit plug-in (in-app billing): answers as for a player who bought nothing.
using System;
using System.Collections.Generic;

public class StoreKitTransaction
{
	public string productIdentifier;
	public string transactionIdentifier;
	public int quantity = 1;

	public override string ToString()
	{
		return string.Format("<StoreKitTransaction> productIdentifier: {0}, transactionIdentifier: {1}, quantity: {2}", productIdentifier, transactionIdentifier, quantity);
	}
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
	static readonly List<StoreKitTransaction> saved = new List<StoreKitTransaction>();

	// A restore finishes on a later frame; what it restored is in getAllSavedTransactions.
	public static void restoreCompletedTransactions()
	{
		PluginLaterFrame.Run(StoreKitManager.OnRestoreTransactionsFinished);
	}

	public static List<StoreKitTransaction> getAllSavedTransactions()
	{
		return new List<StoreKitTransaction>(saved);
	}

	// For tests only: nothing in the game or the host adds a transaction.
	public static void AddTestTransaction(string productIdentifier)
	{
		saved.Add(new StoreKitTransaction { productIdentifier = productIdentifier, transactionIdentifier = "test-" + (saved.Count + 1) });
	}

	// For tests only.
	public static void ClearTestTransactions()
	{
		saved.Clear();
	}
}
