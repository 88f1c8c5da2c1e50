// claimed by helper social-shops
