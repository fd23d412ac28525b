// Files outside Assets.Scripts.Models call FactoryManager.ItemBasePool etc. with only `using Assets.Scripts.Models;`:
// this names the Assets.Scripts.Models.FactoryManager namespace for them.
global using FactoryManager = Assets.Scripts.Models.FactoryManager;
