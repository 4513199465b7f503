// void ()
public delegate void DelegateVV();
