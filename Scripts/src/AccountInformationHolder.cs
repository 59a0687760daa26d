using System;
using System.IO;
using UnityEngine;

/// <summary>
/// This device's user account.
/// </summary>
public class AccountInformationHolder : zfMonoBehaviourSingleton<AccountInformationHolder>
{
    /// <summary>
    /// The user's id, a setting (inspector). Left empty, the id made on this device's first run and
    /// kept in account.txt under Application.persistentDataPath is used.
    /// </summary>
    public string UserId = "";

    public Guid Id
    {
        get { return new Guid(this.UserId); }
    }

    protected override void Awake()
    {
        base.Awake();
        if (string.IsNullOrEmpty(this.UserId))
        {
            string path = Path.Combine(Application.persistentDataPath, "account.txt");
            if (!File.Exists(path))
            {
                File.WriteAllText(path, Guid.NewGuid().ToString());
            }
            this.UserId = File.ReadAllText(path);
        }
    }
}
