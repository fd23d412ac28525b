// Files outside Assets.Scripts.Controllers.MainManagers call ModelsManager.ModelsData: this names the namespace for them.
global using ModelsManager = Assets.Scripts.Controllers.MainManagers.ModelsManager;
