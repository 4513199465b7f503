// void (bool)
public delegate void DelegateVB(bool value);
