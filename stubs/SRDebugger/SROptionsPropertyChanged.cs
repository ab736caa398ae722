// Stand-in for SRDebugger's SROptionsPropertyChanged delegate (the options panel's change event), written from the game's calls.
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
